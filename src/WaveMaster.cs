using UnityEngine;

public class WaveMaster : MonoBehaviour
{
    #region Statics
    public static WaveMaster staticWaveMaster;
    #endregion

    #region Serialized
    public GameObject[] playerShipPrefabs;
    public GameObject playerTokenTrue;
    public GameObject masterCamera;

    public GameObject gui;
    public GameObject resetMenu;
    #endregion

    #region Globals
    public bool gameActive = true;
    #endregion

    private void Awake()
    {
        if (staticWaveMaster == null)
        {
            staticWaveMaster = this;
        }
        else
        {
            // Removes only this component; the GameObject and its other scripts remain, and the
            // subscription below still runs for the duplicate until OnDestroy releases it.
            Destroy(this);
        }

        Common.PlayerDiedBroadcast += PlayerDiedResponse;
    }

    private void OnDestroy()
    {
        Common.PlayerDiedBroadcast -= PlayerDiedResponse;
    }

    private void Update()
    {
        if(gameActive == false)
        {
            // Runs every frame after death; timeScale is 0 then, but Update still runs.
            resetMenu.Activate();
        }
    }

    private void PlayerDiedResponse()
    {
        gameActive = false;
        // Freezes gameplay; ResetMenu's pause toggle is then locked because gameActive is false.
        Time.timeScale = 0;
    }
}
