/*
 * Scene token for a campaign party. It shows the party's name as its display name. While enabled,
 * it answers the serialize broadcast by writing the token's current position back into the party's
 * location as a board address.
 */
using UnityEngine;

public class PartyMono : CampaignInteractThing
{
    public CampaignParty campaignParty;
    public MapPartyBrain brain;


    private void OnEnable()
    {
        Common.SerializeMonoBroadcast += PushToSerialize;
    }

    private void OnDisable()
    {
        Common.SerializeMonoBroadcast -= PushToSerialize;
    }

    protected override void UpdateName()
    {
        displayName = campaignParty.partyName;
    }

    /// <summary>
    /// The reverse of PushToSerialize: it places the token at the stored address, with z forced to
    /// the token rendering layer.
    /// </summary>
    void Relocate()
    {
        Vector3 vectorLoc = BoardControl.VectorFromAddress(campaignParty.location);
        vectorLoc.z = Common.tokenRenderingLayer;
        gameObject.transform.position = vectorLoc;
    }

    void PushToSerialize() //runs on savegame, not translation
    {
        Debug.Log("PartyMono serializing location for " + campaignParty.partyName);
        campaignParty.location = BoardControl.AddressFromVector(gameObject.transform.position);
    }
}
