/*
 * Holds weapon, armor and projectile sprite lists behind the static sprites reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteCan : MonoBehaviour
{
    public static SpriteCan sprites;
    public List<Sprite> weaponSprites = new List<Sprite>();
    public List<Sprite> armorSprites = new List<Sprite>();
    public List<Sprite> projectileSprites = new List<Sprite>();

    private void Start()
    {
        Debug.Log("Sprite can waking...");
        // Assigned in Start rather than Awake, and any later copy removes its own component.
        if (sprites == null)
        {
            sprites = this;
        }
        else
        {
            Destroy(this);
        }
    }
}
