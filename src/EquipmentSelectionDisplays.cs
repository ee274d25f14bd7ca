/*
 * Shows the names and stats of a loadout's armor, its two weapons and up to three support items in
 * text fields. It takes the loadout from its EquipmentSelection on Start and on enable, or from
 * Reassign after a confirm. Refresh then copies each item's values into the matching fields.
 */
using TMPro;
using UnityEngine;

public class EquipmentSelectionDisplays : MonoBehaviour
{
    public EquipmentSelection optionsSet; //refer to the panel that passes this
    public Loadout displayedGear;

    #region Armor and weapons stats block
    public Weapon displayedPrimary;
    
    public TextMeshProUGUI weaponName;
    public TextMeshProUGUI weaponDamage;
    public TextMeshProUGUI weaponRange;
    
    public Weapon displayedSecondary;

    public TextMeshProUGUI secondaryWeaponName;
    public TextMeshProUGUI secondaryDamage;
    public TextMeshProUGUI secondaryRange;

    public Armor displayedArmor;
    
    public TextMeshProUGUI armorNameDisplay;
    public TextMeshProUGUI armorReductionDisplay;
    public TextMeshProUGUI armorDurabilityDisplay;
    #endregion
    
    #region Equipment stats block
    public SupportEquip primaryEquip;

    public TextMeshProUGUI primaryEquipName;
    public TextMeshProUGUI primaryEquipDescription;

    public SupportEquip auxEquipOne;

    public TextMeshProUGUI auxEquipOneName;
    public TextMeshProUGUI auxEquipOneDescription;

    public SupportEquip auxEquipTwo;

    public TextMeshProUGUI auxEquipTwoName;
    public TextMeshProUGUI auxEquipTwoDescription;
    
    

    #endregion

    /// <summary>
    /// Start and OnEnable both assign, so the first activation draws twice; this is harmless
    /// because each draw overwrites the same fields.
    /// </summary>
    private void Start()
    {
        Assign();
    }

    private void OnEnable()
    {
       Assign();
    }

    /// <summary>
    /// Reads the options panel's trooperGear, which stays null until that panel has imported gear;
    /// Refresh then draws nothing.
    /// </summary>
    private void Assign()
    {
        displayedGear = optionsSet.trooperGear;
        
        Refresh();
    }

    /// <summary>
    /// EquipmentSelection.Confirm calls this with the loadout it has just edited.
    /// </summary>
    public void Reassign(Loadout setIn)
    {
        displayedGear = setIn;
        
        Refresh();
    }

    /// <summary>
    /// Refresh draws displayedGear, as Assign or Reassign stored it. Nothing is drawn unless at
    /// least one support item exists; an auxiliary slot the loadout does not fill is shown empty.
    /// </summary>
    public void Refresh()
    {
        if (optionsSet != null)
        {
            if (displayedGear != null)
            {
                if (displayedGear.supportEquip.Count >= 1)
                {
                    ResetArmor();
                    ResetPrimaryWeapon();
                    ResetSecondaryWeapon();
                    ResetPrimaryEquip();
                    if (displayedGear.supportEquip.Count >= 2)
                    {
                        ResetAuxOne();
                    }
                    else
                    {
                        auxEquipOneName.text = "";
                        auxEquipOneDescription.text = "";
                    }
                    if (displayedGear.supportEquip.Count >= 3)
                    {
                        ResetAuxTwo();
                    }
                    else
                    {
                        auxEquipTwoName.text = "";
                        auxEquipTwoDescription.text = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the second entry of the armor's durability array along with its reduction value.
    /// </summary>
    void ResetArmor()
    {
        displayedArmor = displayedGear.equippedArmor;
        
        armorNameDisplay.text = displayedArmor.name;
        armorDurabilityDisplay.text = displayedArmor.durability[1].ToString();
        armorReductionDisplay.text = displayedArmor.reduction.ToString();
    }
    
    void ResetPrimaryWeapon()
    {
        displayedPrimary = displayedGear.primaryWeapon;
        
        weaponName.text = displayedPrimary.weaponName;
        weaponDamage.text = displayedPrimary.damage.ToString();
        weaponRange.text = displayedPrimary.range.ToString();
    }
    void ResetSecondaryWeapon()
    {
        displayedSecondary = displayedGear.secondaryWeapon;
        
        secondaryWeaponName.text = displayedSecondary.weaponName;
        secondaryDamage.text = displayedSecondary.damage.ToString();
        secondaryRange.text = displayedSecondary.range.ToString();
    }

    /// <summary>
    /// Index 0 of supportEquip is the primary support slot; Refresh calls this only when the list
    /// has at least one item.
    /// </summary>
    void ResetPrimaryEquip()
    {
        primaryEquip = displayedGear.supportEquip[0];

        primaryEquipName.text = primaryEquip.equipName;
        primaryEquipDescription.text = primaryEquip.description;
    }

    /// <summary>
    /// Indices 1 and 2 are the auxiliary slots; Refresh checks the list length before calling
    /// ResetAuxOne or ResetAuxTwo.
    /// </summary>
    void ResetAuxOne()
    {
        auxEquipOne = displayedGear.supportEquip[1];

        auxEquipOneName.text = auxEquipOne.equipName;
        auxEquipOneDescription.text = auxEquipOne.description;
    }

    void ResetAuxTwo()
    {
        auxEquipTwo = displayedGear.supportEquip[2];
       
        auxEquipTwoName.text = auxEquipTwo.equipName;
        auxEquipTwoDescription.text = auxEquipTwo.description;
    }
}
