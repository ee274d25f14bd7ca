/*
 * Draws an entity's armor and weapon sprites from the CombatEntity taken from actorHost. OnEnable
 * fetches the actor before Start sets both sprites, and Update sets the weapon sprite again every
 * frame so a weapon change through CycleWeapons shows at once.
 */
using UnityEngine;

public class CombatRendering : MonoBehaviour
{
    public GameObject actorHost;
    public SpriteRenderer armoredHost;
    public SpriteRenderer weaponAnchor;
    public CombatEntity actor;

    private void OnEnable()
    {
        AssignActor();
    }

    private void Start()
    {
        AssignArmorSprite();
        AssignWeaponSprite();
    }

    private void Update()
    {
        AssignWeaponSprite();
    }

    private void AssignActor()
    {
        actor = actorHost.Control().actor;
    }

    private void AssignArmorSprite()
    {
        // Light Recon Suit and any armor name not listed share sprite 0.
        switch (actor.armor.name)
        {
            case "Light Recon Suit" : 
            default:
                armoredHost.sprite = SpriteCan.sprites.armorSprites[0];
                break;
            case "Medium Combat Suit" :
                armoredHost.sprite = SpriteCan.sprites.armorSprites[1];
                break;
            case "Heavy Assault Suit" :
                armoredHost.sprite = SpriteCan.sprites.armorSprites[2];
                break;
            case "Basic Power Armor" :
                armoredHost.sprite = SpriteCan.sprites.armorSprites[3];
                break;
        }
    }

    private void AssignWeaponSprite()
    {
        // Pistol and weapon names not listed leave the current sprite unchanged.
        switch (actor.primaryWeapon.weaponName)
        {
            case "Pistol" : 
                break;
            case "Assault Rifle" :
                weaponAnchor.sprite = SpriteCan.sprites.weaponSprites[0];
                break;
            case "SMG" : 
                weaponAnchor.sprite = SpriteCan.sprites.weaponSprites[1];
                break;
            case "Precision Rifle" :
                weaponAnchor.sprite = SpriteCan.sprites.weaponSprites[2];
                break;
            case "LMG" :
                weaponAnchor.sprite = SpriteCan.sprites.weaponSprites[3];
                break;
            case "HMG" :
                weaponAnchor.sprite = SpriteCan.sprites.weaponSprites[2];
                break;
        }

    }
}
