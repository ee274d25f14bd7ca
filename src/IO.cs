/*
 * Writes and reads game state as binary files under Unity's persistent data folder: the whole
 * campaign as name.cmp, a solar system as name.sol and a planet as name.pln, each named after the
 * object's own name field. Every load first checks that its file exists and otherwise does
 * nothing. It then deserializes through SaveBinder and stores the result on Master's campaign.
 * SaveBinder limits which types a file can make the formatter build.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class IO
{
    /// <summary>
    /// Ends in a separator, so file names are appended straight onto it.
    /// </summary>
    readonly string path = Application.persistentDataPath + "/";
    readonly string suffix = ".cmp";
    readonly string planetSuffix = ".pln";
    readonly string systemSuffix = ".sol";

    public void Save(ushort slotNumber, SaveData dataIn)
    {
        string securePath = GetSavePath(slotNumber);
        string charName = dataIn.campaignMaster.playerCharacter.name;
        // The campaign file is named after the player character, so different characters keep
        // separate files. Saving again under one name replaces the old file, since FileMode.Create
        // truncates it.
        string finalPath = this.path + charName + suffix;
        BinaryFormatter formatter = new BinaryFormatter();

        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formatter.Serialize(stream, dataIn);
        stream.Close();
    }

    public void SaveSolar(ushort slotNumber, SolarSystem systemIn)
    {
        string securePath = GetSavePath(slotNumber);
        string finalPath = this.path + systemIn.systemName + systemSuffix;
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formatter.Serialize(stream, systemIn);
        stream.Close();
        Debug.Log("Saving as file: " + finalPath);
    }

    public void SavePlanet(ushort slotNumber, Planet planetIn)
    {
        string finalPath = this.path + planetIn.planetName + planetSuffix;
        BinaryFormatter formatter = new BinaryFormatter();

        FileStream stream = new FileStream(finalPath, FileMode.Create);
        formatter.Serialize(stream, planetIn);
        stream.Close();
        Debug.Log("Saving as file: " + finalPath);
    }

    private string GetSavePath(ushort slot)
    {
        return Path.Combine(Application.persistentDataPath);
    }

    public void LoadCampaign() //full campaign save
    {
        // Only the file debugcharactername.cmp is read, and Save writes that file only when the
        // player character has that name.
        string word = "debugcharactername";
        if (CampaignExists(word))
        {
            string finalPath = this.path + "debugcharactername" + suffix;
            // The binder rejects any type outside SaveBinder's rules, making Deserialize throw a
            // SerializationException instead of building it.
            BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveBinder() };

            using FileStream stream = new FileStream(finalPath, FileMode.Open);
            Master.staticMaster.saveFile = (SaveData)formatter.Deserialize(stream);
            // saveFile and campaignMaster end up as one object, so later campaign changes appear
            // in the next save of saveFile.
            Master.staticMaster.campaignMaster = Master.staticMaster.saveFile.campaignMaster;
            stream.Close();
        }
    }

    public bool CampaignExists(string soughtFile)
    {
        // Path.Combine adds the separator here, giving the same path that the string-built loads
        // use.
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
            BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveBinder() };

            using FileStream stream = new FileStream(finalPath, FileMode.Open);
            // Replaces the active system outright, while a missing file leaves the one already
            // held.
            Master.staticMaster.campaignMaster.activeSystem = (SolarSystem)formatter.Deserialize(stream);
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
            BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveBinder() };

            using FileStream stream = new FileStream(finalPath, FileMode.Open);
            Master.staticMaster.campaignMaster.activePlanet = (Planet)formatter.Deserialize(stream);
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

/// <summary>
/// Lets a save file build only the game's own types, the lists and dictionaries that hold them and
/// the comparer a dictionary keeps, so an edited file cannot make the formatter create anything else.
/// </summary>
public class SaveBinder : SerializationBinder
{
    /// <summary>
    /// Resolves the named type within its assembly. An unknown name gives null and is refused like
    /// a type that fails Allowed.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !Allowed(type))
        {
            throw new SerializationException("A save file may not hold the type " + typeName);
        }
        return type;
    }

    private static bool Allowed(Type type)
    {
        // Arrays pass when their element type does, so int[] passes and a jagged array is checked
        // level by level.
        if (type.IsArray) return Allowed(type.GetElementType());
        if (type.IsGenericType)
        {
            Type open = type.GetGenericTypeDefinition();
            // Accepts a core-library generic type whose base is EqualityComparer<>, the kind a
            // serialized Dictionary stores as its comparer.
            bool comparer = open.Assembly == typeof(object).Assembly && open.BaseType != null && open.BaseType.IsGenericType
                && open.BaseType.GetGenericTypeDefinition() == typeof(EqualityComparer<>);
            if (open != typeof(List<>) && open != typeof(Dictionary<,>) && open != typeof(KeyValuePair<,>) && !comparer) return false;
            // Type arguments are checked recursively: Dictionary<string, List<Weapon>> passes
            // because string, List<> and Weapon each pass.
            foreach (Type argument in type.GetGenericArguments())
            {
                if (!Allowed(argument)) return false;
            }
            return true;
        }
        // Non-generic types pass only if they come from the game's own assembly, are primitives,
        // or are string.
        return type.Assembly == typeof(SaveData).Assembly || type.IsPrimitive || type == typeof(string);
    }
}
