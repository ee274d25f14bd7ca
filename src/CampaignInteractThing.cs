using UnityEngine;
using UnityEngine.UI;

public abstract class CampaignInteractThing : MonoBehaviour
{
    public bool playerNearby = false;
    public string displayName;
    // Start is called before the first frame update
    private void Start()
    {
        UpdateName();
    }

    // Update is called once per frame
    void Update()
    {
        ScanEntry();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player's token or ship (the objects with CampaignControls) sets the flag.
        if (collision.GetComponent<CampaignControls>() != null) {playerNearby = true;}
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<CampaignControls>() != null) {playerNearby = false;}
    }

    public void ScanEntry()
    {
        if (playerNearby && Input.GetKeyDown(KeyCode.E))
        {
            UnityEngine.Debug.Log("E key pressed, ScanEntry thinking...");
            if (Master.Scale == Master.GameScale.Space)
            {
                UnityEngine.Debug.Log("Scale is space...");
                // Relies on this object's name being the planetsList key; any other name throws
                // KeyNotFoundException.
                Master.staticMaster.campaignMaster.activePlanet = Master.staticMaster.campaignMaster.activeSystem.planetsList[gameObject.name]; // It works that our name is was was given by index from planetsList key...
                SceneControl.SceneControlLogic();
            }
            else
            {
                UnityEngine.Debug.Log("Scale is not space...");
                SceneControl.SceneControlLogic();
            }
        }
    }

    protected abstract void UpdateName();
}
