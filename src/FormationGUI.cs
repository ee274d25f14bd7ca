/*
 * Fills a formation screen's text from the player party's army roster, read through the Master
 * singleton. Start runs Initialize, which labels the debug squad and position buttons from the
 * first squad and its first position, then caches the roster that PopulateSquadPlates walks.
 */
using UnityEngine;
using TMPro;

public class FormationGUI : MonoBehaviour
{
    public GameObject squadButtonPlate;
    public GameObject positionButtonPlate;
    public GameObject squadPanel;
    public GameObject positionPanel;
    private Roster activeRoster;
    public TextMeshProUGUI activeRenameTarget;

    //debug vars
    public GameObject debugSquadButton;
    public GameObject debugPositionButton;

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Both debug labels read element 0, so the roster needs at least one squad, and that squad
        // at least one position, or these calls throw before activeRoster is set.
        DebugSetSquadButton();
        DebugSetPositionButton();
        activeRoster = Master.staticMaster.campaignMaster.playerParty.armyRoster;
    }

    private void DebugSetSquadButton()
    {
        debugSquadButton.GetComponentInChildren<TextMeshProUGUI>().text = Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0].squadName;
    }

    private void DebugSetPositionButton()
    {
        debugPositionButton.GetComponentInChildren<TextMeshProUGUI>().text = Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0].positions[0].positionName;
    }

    private void PopulateSquadPlates()
    {
        foreach(Squad squad in activeRoster.squadsList)
        {
            // One plate per squad, each parented under squadPanel: three squads give three plates,
            // and an empty list gives none.
            GameObject newSquadPlate = Instantiate(squadButtonPlate, squadPanel.transform);
            newSquadPlate.GetComponentInChildren<TextMeshProUGUI>().text = squad.squadName;
        }
    }

    public void RenameButton(GameObject partner)
    {
    }

    private void ClearSquad()
    {

    }

    private void ClearPositions()
    {

    }

    private void PopulatePositionButtons(Squad squadIn)
    {

    }

    private void HandlePositionButtonClick(string position)
    {
        Debug.Log("Position Button Clicked: " + position);
    }
}
