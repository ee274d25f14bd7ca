/*
 * Every frame writes a placeholder name, plus the name of the current planet or system, into the
 * two labels.
 */
using UnityEngine;
using TMPro;

public class OrientationDisplay : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI locationText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        AdjustLabels();
    }

    private void OnEnable()
    {
    }

    private void AdjustLabels()
    {
        nameText.text = "[Your Name Here]";
        // In combat neither branch runs, so the location label keeps whatever it last showed.
        if (Master.staticMaster.currentScope == Master.GameScale.Planet)
        {
            locationText.text = Master.staticMaster.campaignMaster.activePlanet.planetName;
        }
        else if(Master.staticMaster.currentScope == Master.GameScale.Space)
        {
            locationText.text = Master.staticMaster.campaignMaster.activeSystem.systemName;
        }
    }
}
