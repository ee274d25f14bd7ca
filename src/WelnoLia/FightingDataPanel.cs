/*
 * Fills a panel with one combat entity's primary weapon and armor names and values, then tints
 * those values each frame against the player's own gear. The actor is taken from hostObject's
 * control in Start, and the labels are written in both Start and OnEnable.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace WelnoLia
{
    public class FightingDataPanel : MonoBehaviour
    {
        public GameObject hostObject;
        public CombatEntity actor;

        public TextMeshProUGUI weaponLabel;
        public TextMeshProUGUI weaponDamageLabel;
        public TextMeshProUGUI secondaryWeaponLabel;
        public TextMeshProUGUI secondaryWeaponDamageLabel;
        public TextMeshProUGUI armorLabel;
        public TextMeshProUGUI armorMitigationLabel;
        void Start()
        {   
            actor = hostObject.Control().actor;
            SetPrimaryText();
            SetArmorText();
        }
        /// <summary>
        /// Unity runs OnEnable before Start on the first enable, so these setters depend on actor
        /// already being set in the Inspector or by an earlier Start.
        /// </summary>
        void OnEnable()
        {
            SetPrimaryText();
            SetArmorText();
        }
        void Update()
        {
            UpdateColors();
            
        }
        /// <summary>
        /// The second test reverses the first: this actor's armor reduction is compared with the
        /// player's weapon damage. A value turns red only when it is strictly greater, so damage 12
        /// against reduction 12 stays white and 13 turns red.
        /// </summary>
        void UpdateColors() //When weapon damage is greater than enemy armor mitigation, damage number turns red.
        {
            if(actor.primaryWeapon.damage > BattleMaster.playerBattleToken.Control().actor.armor.reduction)
            {
                weaponDamageLabel.color = Color.red;
            }
            else weaponDamageLabel.color = Color.white;
            if(actor.armor.reduction > BattleMaster.playerBattleToken.Control().actor.primaryWeapon.damage)
            {
                armorMitigationLabel.color = Color.red;
            }
            else {armorMitigationLabel.color = Color.white;}
        }
        void SetPrimaryText()
        {
            weaponLabel.text = actor.primaryWeapon.weaponName;
            weaponDamageLabel.text = actor.primaryWeapon.damage.ToString();
        }
        void SetArmorText()
        {
            armorLabel.text = actor.armor.name;
            armorMitigationLabel.text = actor.armor.reduction.ToString();
        }
    }
}
