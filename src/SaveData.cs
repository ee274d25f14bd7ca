/*
 * Serializable root object that IO.Save writes and LoadCampaign reads back, wrapping the campaign.
 */
using System;

[Serializable]
public class SaveData
{
    public string fileName;
    public CampaignMaster campaignMaster;
    public ushort slotNumber;
}
