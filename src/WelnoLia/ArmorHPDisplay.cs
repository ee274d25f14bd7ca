/*
 * Shows the player's armor durability and hit points as text, re-reading both every frame from the
 * player token that is captured when the component is enabled.
 */
using UnityEngine;
using TMPro;

namespace WelnoLia
{
    public class ArmorHPDisplay : MonoBehaviour
    {
        public TextMeshProUGUI armorReadout;
        public TextMeshProUGUI hpReadout;

        public GameObject playerToken;
    
        void Start()
        {
        }
        void OnEnable()
        {
            playerToken = BattleMaster.playerBattleToken;
        }
        void OnDisable()
        {
        }
        // Update is called once per frame
        void Update()
        {
            // Element 0 and element 1 are joined by a slash, so durability {40, 100} shows as
            // Armor: 40/100.
            string armorDisplay = $"{playerToken.Control().actor.armor.durability[0]}/{playerToken.Control().actor.armor.durability[1]}";
            string hpDisplay = $"{playerToken.Control().actor.hp[0]}/{playerToken.Control().actor.hp[1]}";
            armorReadout.text = $"Armor: {armorDisplay}";
            hpReadout.text = $"HP: {hpDisplay}";
        }
    }
}
