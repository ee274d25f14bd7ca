using UnityEngine;
using TMPro;

namespace WelnoLia
{
    /// <summary>
    /// A debug readout of frame time and the player's shot delay.
    /// </summary>
    public class TimeDebugger : MonoBehaviour
    {
        public TextMeshProUGUI timeDisplay;
        public TextMeshProUGUI weaponReload;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            timeDisplay.text = Time.deltaTime.ToString();
            // GameObject.Find runs every frame, and it needs an active object named "Player".
            weaponReload.text = GameObject.Find("Player").Control().GetComponent<oFireControl>().firingTimer.ToString();
        }
    }
}
