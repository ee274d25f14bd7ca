/*
 * Colours a map tile's renderer by its WorldTile's elevation, in five bands of 20, from black at
 * 0-19 to white at 80 and above. BasicRenderTile runs each time the component is enabled and picks
 * the band by testing elevation against each band's limits from the top down.
 */
using UnityEngine;

public class TileScripting : MonoBehaviour
{
    public WorldTile assignedTile;

    public Renderer display;

    private Color[] colorGradient =
    {
        new Color(0,0,0, 1), //0-19
        new Color(0.2f, 0.2f, 0.2f, 1), //20-39
        new Color(0.5f, 0.5f, 0.5f, 1), //40-59
        new Color(0.8f, 0.8f, 0.8f, 1), //60-79
        new Color(1, 1, 1, 1) //80+
    };

    /// <summary>
    /// The colour is set only here, so a later change to the tile's elevation shows only after the
    /// object is disabled and enabled again.
    /// </summary>
    private void OnEnable()
    {
        BasicRenderTile();
    }

    /// <summary>
    /// Example: elevation 45 fails the 80 and 60 tests and matches the 40-59 band, giving
    /// colorGradient[2]; any elevation below 20, including negative values, gets black. Reading
    /// Renderer.material gives this renderer its own material instance, so tiles that share a
    /// material are coloured separately.
    /// </summary>
    private void BasicRenderTile()
    {
        SpriteRenderer texture = this.gameObject.GetComponent<SpriteRenderer>();
        
        if (assignedTile.elevation >= 80)
        {
            display.material.color = colorGradient[4];
        }
        else if (assignedTile.elevation >= 60 && assignedTile.elevation <= 79)
        {
            display.material.color = colorGradient[3];
        }
        else if (assignedTile.elevation >= 40 && assignedTile.elevation <= 59)
        {
            display.material.color = colorGradient[2];
        }
        else if (assignedTile.elevation >= 20 && assignedTile.elevation <= 39)
        {
            display.material.color = colorGradient[1];
        }
        else
        {
            display.material.color = colorGradient[0];
        }

    }

    void RenderTile()
    {
        
        SpriteRenderer texture = this.gameObject.GetComponent<SpriteRenderer>();
        
        if (assignedTile.elevation >= 80)
        {
            display.material.color = Color.white;
            display.material.color = colorGradient[4];
        }
        else if (assignedTile.elevation >= 60 && assignedTile.elevation <= 79)
        {
            display.material.color = Color.grey;
            display.material.color = colorGradient[3];
        }
        else if (assignedTile.elevation >= 40 && assignedTile.elevation <= 59)
        {
            display.material.color = Color.black;
        }
        else if (assignedTile.elevation >= 20 && assignedTile.elevation <= 39)
        {
            display.material.color = colorGradient[1];
        }
        else
        {
            display.material.color = Color.clear;
        }

    }


}
