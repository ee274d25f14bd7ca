/*
 * Campaign-map component for a settlement. It uses the settlement's name as its display name and
 * exposes the settlement through Settlement(). It calls the inherited ScanEntry every frame and
 * clears the stored guard army when a defeat broadcast names it.
 */
using UnityEngine;

public class SettlementMono : CampaignInteractThing
{
    public Settlement assignedSettlement;
    public SettlementBrain brain;

    public bool debugLogging = true;

    void Awake()
    {
        Assign();
    }

    private void OnEnable()
    {
        Common.SerializeMonoBroadcast += RecordSettlementMonoData;
        Common.ArmyDefeatedBroadcast += ArmyDied;
    }

    private void OnDisable()
    {
        Common.SerializeMonoBroadcast -= RecordSettlementMonoData;
        Common.ArmyDefeatedBroadcast -= ArmyDied;
    }

    private void Update()
    {
        ScanEntry();
    }

    void Assign()
    {
        if (brain == null)
        {
            brain = gameObject.GetComponent<SettlementBrain>();
        }
        if (assignedSettlement == null)
        {
            // Takes the settlement from SettlementBrain when unset. If GetComponent found no
            // brain, reading brain.assignedSettlement throws.
            assignedSettlement = brain.assignedSettlement;
        }
    }

    void RecordSettlementMonoData()
    {
    }

    void ArmyDied(string passedString)
    {
        if (passedString == assignedSettlement.guardArmyName) //passed string is army name - if defense army is defeated..
        {
            Debug.Log("Defense army defeated, removing from settlement: " +  passedString);
            assignedSettlement.guardArmyName = null;
            assignedSettlement.hasGuardArmy = false;
        }
    }

    protected override void UpdateName()
    {
        displayName = assignedSettlement.settlementName;
    }

    public Settlement Settlement()
    {
        return assignedSettlement;
    }
}
