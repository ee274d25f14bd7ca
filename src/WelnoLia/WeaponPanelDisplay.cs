/*
 * Shows the player's primary weapon name, magazine count and reserve rounds, re-reading them every
 * frame from the player token captured on enable. ReloadingCheck runs before ColorStatus, so the
 * black text set outside a reload turns white again when the magazine is empty and the panel goes
 * black.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace WelnoLia
{
    public class WeaponPanelDisplay : MonoBehaviour
    {
        public TextMeshProUGUI weaponLabel;
        public TextMeshProUGUI ammoCount;
        public TextMeshProUGUI reserveReadout;
        public Image panel;

        public GameObject playerToken;

        void OnEnable()
        {
            playerToken = BattleMaster.playerBattleToken;
        }
        // Update is called once per frame
        void Update()
        {
            weaponLabel.text = playerToken.Control().actor.primaryWeapon.weaponName;
            reserveReadout.text = $"{playerToken.Control().actor.primaryWeapon.reserveRounds}";
            ReloadingCheck();
            ColorStatus();
        }

        void ColorStatus()
        {
            // Both counts are cast to float so the division keeps its fraction; 7 of 30 gives
            // about 0.23, which falls in the red branch.
            float ammoRatio = (float)playerToken.Control().actor.primaryWeapon.magazineRounds/(float)playerToken.Control().actor.primaryWeapon.magazineCap;
            // The branches are checked in order: full is white, above half gray, above 0.3 yellow,
            // above 0 red and empty black.
            if(ammoRatio == 1f)
            {
                panel.color = Color.white;
            }
            else if(ammoRatio > 0.5f)
            {
                panel.color = Color.gray;
            }
            else if(ammoRatio > 0.3f && ammoRatio <= 0.5f)
            {
                panel.color = Color.yellow;
            }
            else if(ammoRatio > 0f && ammoRatio <= 0.3f)
            {
                panel.color = Color.red;
            }
            else if(playerToken.Control().actor.primaryWeapon.magazineRounds == 0)
            {
                panel.color = Color.black;
                ammoCount.color = Color.white;
                weaponLabel.color = Color.white;
                reserveReadout.color = Color.white;
            }
        }
        
        void ReloadingCheck()
        {
            string magazineRounds = playerToken.Control().actor.primaryWeapon.magazineRounds.ToString();
            string magazineCap = playerToken.Control().actor.primaryWeapon.magazineCap.ToString();

            // The string is built before the branch, so 12 of 30 shows as [ 12 of 30 ]. During a
            // reload the text colors are left as they were.
            string mRounds = string.Format("[ {0} of {1} ]", magazineRounds, magazineCap);
            if(playerToken.Control().actor.primaryWeapon.isReloading)
            {
                ammoCount.text = "--Reload--";
            }
            else
            {
                ammoCount.text = mRounds;
                ammoCount.color = Color.black;
                weaponLabel.color = Color.black;
                reserveReadout.color = Color.black;
            }
        }
    }
}
