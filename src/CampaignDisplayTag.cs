/*
 * Keeps a name label readable: it shows only while this object's sprite renders, copies its text
 * each frame from the host's CampaignInteractThing, and resets the anchor to zero rotation so a
 * turning parent does not tilt it.
 */
using UnityEngine;
using TMPro;

public class CampaignDisplayTag : MonoBehaviour
{
    // Keep quaternion rotation lined up always
    readonly Quaternion zeroPoint = Quaternion.Euler(0, 0, 0);

    public GameObject hostObject;
    public TextMeshProUGUI labelText;
    public Transform anchor;
    public string displayName;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<SpriteRenderer>().enabled)
        {
            labelText.alpha = 1f;
        }
        else
        {
            labelText.alpha = 0f;
        }
        labelText.text = hostObject.GetComponent<CampaignInteractThing>().displayName;

        ResetRotation();
    }

    private void ResetRotation()
    {
        anchor.transform.rotation = zeroPoint;
    }
}
