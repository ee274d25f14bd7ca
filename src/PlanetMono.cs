/*
 * Campaign-map component that uses its assigned planet's name as its display name, refreshed each
 * time it is enabled.
 */
using UnityEngine;

public class PlanetMono : CampaignInteractThing
{
    public Planet assignedPlanet;

    void OnEnable()
    {
        UpdateName();
    }

    protected override void UpdateName()
    {
        displayName = assignedPlanet.planetName;
    }
}
