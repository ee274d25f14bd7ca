/*
 * Serializable containers: a region holds a list of solar systems, and each system holds its
 * planets keyed by planet name.
 */
using System.Collections.Generic;

[System.Serializable]
public class SolarRegion
{
    public string systemName;
    public List<SolarSystem> systems = new List<SolarSystem>();

}

[System.Serializable]
public class SolarSystem
{
    public string systemName = "";
    public Dictionary<string, Planet> planetsList = new Dictionary<string, Planet>();
}
