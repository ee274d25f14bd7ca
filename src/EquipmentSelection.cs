/*
 * Drives a gear-editing panel. On enable it empties six dropdowns, fills them from the weapon,
 * armor and support-gear indexes, and selects the entries that match the player character's
 * current loadout. Confirm reads the chosen option texts back, looks each one up by name in the
 * same indexes and writes the results into that loadout object in place. It then has the display
 * panel redraw the loadout. Because the loadout is edited directly, ResetChanges returns the
 * dropdowns to the last confirmed state, not to the gear present when the panel opened.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EquipmentSelection : MonoBehaviour
{
    public EquipmentSelectionDisplays statBlocks;

    /// <summary>
    /// Holds the player character's loadout object itself, so edits made by Confirm apply to the
    /// character directly.
    /// </summary>
    public Loadout trooperGear;
    public Loadout revisedGear;

    //trooper stats block
    public TMP_Dropdown armorDropdown;
    public TMP_Dropdown primaryWeaponDropdown;
    public TMP_Dropdown secondaryWeaponDropdown;

    public TMP_Dropdown primarySupportGearDropdown;
    public TMP_Dropdown auxSupportGearOneDropdown;
    public TMP_Dropdown auxSupportGearTwoDropdown;

    public List<GameObject> supportSlots = new List<GameObject>();
    
    #region Lists of choices
    public List<Armor> permittedArmor = new List<Armor>();
    
    public List<Weapon> permittedPrimary = new List<Weapon>();
    public List<Weapon> permittedSecondary = new List<Weapon>();
    
    public List<SupportEquip> permittedActiveSupport = new List<SupportEquip>();
    public List<SupportEquip> permittedAuxSupport = new List<SupportEquip>();
    #endregion

    /// <summary>
    /// Clearing must come before filling, or options from an earlier enable would stay in the
    /// dropdowns. Importing comes last because it matches against the filled option texts.
    /// </summary>
    private void OnEnable()
    {
        ClearAll();
        SetLists();
        ImportGear(DebugPlayerImport());
    }

    #region Button emulators

    public void ApplyButton()
    {
        Confirm();
    }

    public void ResetButton()
    {
        ResetChanges();
    }

    #endregion

    Loadout DebugPlayerImport()
    {    
        return Master.staticMaster.campaignMaster.playerCharacter.combatGear;
    }
    /// <summary>
    /// Weapons of size 1 or 2 become secondary choices and size 3 or more become primary choices; a
    /// weapon of size 0 or below is offered in neither. Dropdown order follows the enumeration
    /// order of each index.
    /// </summary>
    void SetLists()
    {
        foreach (var weapon in Indexes.weapons.Values)
        {
            if (weapon.weaponSize == 1 || weapon.weaponSize == 2)
            {
                permittedSecondary.Add(weapon);
                TMP_Dropdown.OptionData tempOption = new TMP_Dropdown.OptionData(weapon.weaponName);
                secondaryWeaponDropdown.options.Add(tempOption);
            }
            else if (weapon.weaponSize >= 3)
            {
                permittedPrimary.Add(weapon);
                primaryWeaponDropdown.options.Add(new TMP_Dropdown.OptionData(weapon.weaponName));
            }
        }
        
        foreach (var armor in Indexes.armors.Values)
        {
            permittedArmor.Add(armor);
            armorDropdown.options.Add(new TMP_Dropdown.OptionData(armor.name));
        }

        // Support gear goes to either the primary slot or both auxiliary slots depending on its
        // size requirement.
        foreach (var supportEquip in Indexes.auxSupportGear.Values)
        {
            if (supportEquip.requirement == SupportEquip.SizeRequirement.Primary)
            {
                permittedActiveSupport.Add(supportEquip);
                TMP_Dropdown.OptionData tempOption = new TMP_Dropdown.OptionData(supportEquip.equipName);
                primarySupportGearDropdown.options.Add(tempOption);
            }
        }
        foreach (var supportEquip in Indexes.auxSupportGear.Values)
        {
            if (supportEquip.requirement == SupportEquip.SizeRequirement.Secondary)
            {
                permittedAuxSupport.Add(supportEquip);
                TMP_Dropdown.OptionData tempOption = new TMP_Dropdown.OptionData(supportEquip.equipName);
                auxSupportGearOneDropdown.options.Add(tempOption);
                // Both auxiliary dropdowns receive the same OptionData instance, so they list
                // identical choices.
                auxSupportGearTwoDropdown.options.Add(tempOption);
            }
        }
    }

    /// <summary>
    /// Selects each dropdown entry whose text equals the loadout's item name. With no match the
    /// dropdown keeps its current value, and with several matches the last one wins. Support items
    /// are matched by list index: 0 to the primary support dropdown, 1 and 2 to the auxiliary ones,
    /// each only if the list is that long.
    /// </summary>
    void ImportGear(Loadout gearIn)
    {
        trooperGear = gearIn;
        
        for (byte i = 0; i < armorDropdown.options.Count; i++)
        {
            if (gearIn.equippedArmor.name == armorDropdown.options[i].text)
            {
                armorDropdown.value = i;
            }
        }
        
        for (byte i = 0; i < primaryWeaponDropdown.options.Count; i++)
        {
            if (gearIn.primaryWeapon.weaponName == primaryWeaponDropdown.options[i].text)
            {
                primaryWeaponDropdown.value = i;
            }
        }
        
        for (byte i = 0; i < secondaryWeaponDropdown.options.Count; i++)
        {
            if (gearIn.secondaryWeapon.weaponName == secondaryWeaponDropdown.options[i].text)
            {
                secondaryWeaponDropdown.value = i;
            }
        }
        
        for (byte i = 0; i < primarySupportGearDropdown.options.Count; i++)
        {
            if (gearIn.supportEquip.Count >= 1)
            {
                if (gearIn.supportEquip[0].equipName == primarySupportGearDropdown.options[i].text)
                {
                    primarySupportGearDropdown.value = i;
                }   
            }
        }
        for (byte i = 0; i < auxSupportGearOneDropdown.options.Count; i++)
        {
            if (gearIn.supportEquip.Count >= 2)
            {
                if (gearIn.supportEquip[1].equipName == auxSupportGearOneDropdown.options[i].text)
                {
                    auxSupportGearOneDropdown.value = i;
                }
            }
        }
        for (byte i = 0; i < auxSupportGearTwoDropdown.options.Count; i++)
        {
            if (gearIn.supportEquip.Count >= 3)
            {
                if (gearIn.supportEquip[2].equipName == auxSupportGearTwoDropdown.options[i].text)
                {
                    auxSupportGearTwoDropdown.value = i;
                }
            }
        }
    }

    void ClearAll()
    {
        armorDropdown.ClearOptions();
        primaryWeaponDropdown.ClearOptions();
        secondaryWeaponDropdown.ClearOptions();
        primarySupportGearDropdown.ClearOptions();
        auxSupportGearOneDropdown.ClearOptions();
        auxSupportGearTwoDropdown.ClearOptions();
    }

    /// <summary>
    /// The option texts are used as dictionary keys, so each index must be keyed by the same name
    /// the dropdown shows. The support list is rebuilt with the primary item first, then one or two
    /// auxiliary items as the chosen armor's secondaryEquipSlots allows. Armor with one slot
    /// therefore ignores the second auxiliary choice.
    /// </summary>
    void Confirm()
    {
        string armorString = armorDropdown.options[armorDropdown.value].text;
        string primaryWeaponString = primaryWeaponDropdown.options[primaryWeaponDropdown.value].text;
        string secondaryWeaponString = secondaryWeaponDropdown.options[secondaryWeaponDropdown.value].text;
        string primarySupportString = primarySupportGearDropdown.options[primarySupportGearDropdown.value].text;
        string auxSupportOneString = auxSupportGearOneDropdown.options[auxSupportGearOneDropdown.value].text;
        string auxSupportTwoString = auxSupportGearTwoDropdown.options[auxSupportGearTwoDropdown.value].text;
        
        trooperGear.equippedArmor = Indexes.armors[armorString];
        trooperGear.primaryWeapon = Indexes.weapons[primaryWeaponString];
        trooperGear.secondaryWeapon = Indexes.weapons[secondaryWeaponString];

        trooperGear.supportEquip.Clear();
        trooperGear.supportEquip.Add(Indexes.auxSupportGear[primarySupportString]);
        
        if (trooperGear.equippedArmor.secondaryEquipSlots >= 1)
        {
            trooperGear.supportEquip.Add(Indexes.auxSupportGear[auxSupportOneString]);
        }
        
        if (trooperGear.equippedArmor.secondaryEquipSlots >= 2)
        {
            trooperGear.supportEquip.Add(Indexes.auxSupportGear[auxSupportTwoString]);
        }
        
        statBlocks.Reassign(trooperGear);
        
    }

    /// <summary>
    /// Does nothing before a loadout has been imported.
    /// </summary>
    void ResetChanges()
    {
        if (trooperGear != null)
        {
            ImportGear(trooperGear);
        }
    }
}
