using System.Data.Common;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class IO
{
    readonly string path = Application.persistentDataPath + "/";
    readonly string suffix = ".cmp";
    readonly string planetSuffix = ".pln";
    readonly string systemSuffix = ".sol";

    public void Save(ushort slotNumber, SaveData dataIn)
    {
        string secuturPath = GetSavePath(slotNumber);
        string charName = dataIn.campaignMaster.playerCharacter.name;
        string finalPath = this.path + charName + suffix;
        BinaryFormatter formed = new BinaryFormatter();

        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formed.Serialize(stream, dataIn);
        stream.Close();
    }

    public void SaveSolar(ushort slotNumber, SolarSystem systemIn)
    {
        string secuturPath = GetSavePath(slotNumber);
        string finalPath = this.path + systemIn.systemName + systemSuffix;
        BinaryFormatter formed = new BinaryFormatter();
        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formed.Serialize(stream, systemIn);
        stream.Close();
        Debug.Log("Saving as file: " + finalPath);
    }

    public void SavePlanet(ushort slotNumber, Planet planetIn)
    {
        string finalPath = this.path + planetIn.planetName + planetSuffix;
        BinaryFormatter formed = new BinaryFormatter();

        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formed.Serialize(stream, planetIn);
        stream.Close();
        Debug.Log("Saving as file: " + finalPath);
    }

    private string GetSavePath(ushort slot)
    {
        return Path.Combine(Application.persistentDataPath);
    }

    public void LoadCampaign() //full campaign save
    {
        string word = "debugcharactername";
        if (CampaignExists(word))
        {
            string finalPath = this.path + "debugcharactername" + suffix;
            BinaryFormatter formed = new BinaryFormatter();

            FileStream stream = new FileStream(finalPath, FileMode.Open);
            Master.staticMaster.saveFile = (SaveData)formed.Deserialize(stream);
            Master.staticMaster.campaignMaster = Master.staticMaster.saveFile.campaignMaster;
            stream.Close();
        }
    }

    public bool CampaignExists(string soughtFile)
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, soughtFile + suffix)))
        {
            return true;
        }
        else return false;
    }

    public void LoadSystem(ushort slotNumber, string systemName)
    {
        string securePath = GetSavePath(slotNumber);
        if (SystemExists(systemName))
        {
            string finalPath = this.path + systemName + systemSuffix;
            BinaryFormatter formed = new BinaryFormatter();

            FileStream stream = new FileStream(finalPath, FileMode.Open);
            Master.staticMaster.campaignMaster.activeSystem = (SolarSystem)formed.Deserialize(stream);
            stream.Close();
        }
    }

    public bool SystemExists(string systemName)
    {
        if (File.Exists(path + systemName + systemSuffix))
        {
            return true;
        }
        else return false;
    }

    public void LoadPlanet(ushort slotNumber, string planetName)
    {
        string securePath = GetSavePath(slotNumber);
        if (PlanetExists(planetName))
        {
            string finalPath = this.path + planetName + planetSuffix;
            BinaryFormatter formed = new BinaryFormatter();

            FileStream stream = new FileStream(finalPath, FileMode.Open);
            Master.staticMaster.campaignMaster.activePlanet = (Planet)formed.Deserialize(stream);
            stream.Close();
        }
    }

    public bool PlanetExists(string planetName)
    {
        if (File.Exists(path + planetName + planetSuffix))
        {
            return true;
        }
        else return false;
    }
}
