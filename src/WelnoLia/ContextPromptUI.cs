using UnityEngine;
using TMPro;
namespace WelnoLia
{
    public class ContextPromptUI : MonoBehaviour
    {
        public GameObject interactObject;
        public GameObject textLabel;
        public TextMeshProUGUI captionText;
        void Update()
        {
            ScanForObject();
        }
        void ScanForObject()  //    This version refers to the MonoControl, flipping to the referents.  Use this as the template!
        {
            // Runs every frame, so the prompt shows exactly while the player token's MonoControl
            // holds an interact object and hides once that reference is cleared.
            if(BattleMaster.playerBattleToken.Control().interactObject != null)   //  Check for usable objects
            {
                captionText.text = "[e] to use";
                textLabel.Activate();
            }
            else
            {
                textLabel.SetActive(false);
            }
        }
    }
}
