using UnityEngine;

[System.Serializable]
public class WorldTile
{
    /// <summary>
    /// The address of the tile to retrieve or add
    /// </summary>
    public Address address;
    /// <summary>
    /// A value between 0 and 100 taken from the perlin value of the tile, goes along with other terrainModifier vars for effects on game simulation
    /// </summary>
    public ushort elevation;
}

[System.Serializable]
public struct Address
{
    public float x;
    public float y;

    /// <summary>
    /// Address is a struct, so this copy constructor copies the two coordinates field by field.
    /// </summary>
    public Address(Address newAd)
    {
        this.x = newAd.x;
        this.y = newAd.y;
    }

    public Address(float xIn, float yIn)
    {
        this.x = xIn;
        this.y = yIn;
    }

    public Address(Vector2 unityIn)
    {
        this.x = unityIn.x;
        this.y = unityIn.y;
    }

    /// <summary>
    /// The z value is discarded, so only the planar position survives the round trip through
    /// Address.
    /// </summary>
    public Address(Vector3 unityIn)
    {
        this.x = unityIn.x;
        this.y = unityIn.y;
    }
}
