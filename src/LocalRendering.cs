/*
 * Colors and shows an object's renderer. Start finds a renderer and picks a friend or foe color.
 * While enabled, a planet broadcast from Common hides the object unless its party is hosted on
 * that planet. HitFlash turns the material white, and Update returns it to the chosen color when
 * the timer ends.
 */
using UnityEngine;

public class LocalRendering : MonoBehaviour
{
    public Renderer rendering;
    /// <summary>
    /// Starts red, so an object for which no branch below sets a color stays red.
    /// </summary>
    private Color naturalColor = Color.red;
    bool flashEffect;
    private float flashCountdown = 0.2f;
    private float flashCurrent = 0.3f;

    void Start()
    {
        Assign();
        CalcFriendFoeColors();
    }

    // Update is called once per frame
    void Update()
    {
        CountdownFlash();
    }

    private void OnEnable()
    {
        Common.RenderingPlanetBroadcast += CalcRendering;
    }

    private void OnDisable()
    {
        Common.RenderingPlanetBroadcast -= CalcRendering;
    }

    private void Assign()
    {
        // An inspector-assigned renderer is kept; otherwise the object's own renderer is tried,
        // then one on a child.
        if(rendering == null)
        {
            if (gameObject.GetComponent<Renderer>() != null)
            {
                rendering = gameObject.GetComponent<Renderer>();
            }
        }
        if (rendering == null && gameObject.GetComponentInChildren<Renderer>() != null)
        {
            rendering = gameObject.GetComponentInChildren<Renderer>();
        }
    }

    private void CalcRendering(string planetName) //this must be called by the tilemonos that correspond to planets
    {
        Renderer rendering = gameObject.GetComponentInChildren<Renderer>();
        // Needs a PartyMono on the same object. The renderer shows only on an exact match with the
        // broadcast planet name.
        if(GetComponent<PartyMono>().campaignParty.hostPlanet == planetName)
        {
            rendering.enabled = true;
        }
        else
        {
            rendering.enabled = false;
        }
    }

    private void CalcFriendFoeColors()
    {
        Renderer rendering = GetComponentInChildren<Renderer>();

        if(Master.staticMaster.currentScope == Master.GameScale.Combat)
        {
            // In combat the parent's actor decides: cover objects keep the default color, and
            // other actors turn red only for the faction name enemyFaction.
            if (gameObject.transform.parent.gameObject.Control().actor.archetype != CombatEntity.EntityArchetype.CoverObject)
            {
                if (gameObject.Control().actor.factionOwnerName == "enemyFaction")
                {
                    naturalColor = Color.red;
                }
                else
                {
                    naturalColor = Color.green;
                }
            }
        }
        else if (GetComponent<PartyMono>().campaignParty.factionRef == "Pirates")
        {
            naturalColor = Color.red;
        }
        else
        {
            naturalColor = Color.green;
        }

        rendering.material.color = naturalColor;
    }

    public void HitFlash()
    {
        rendering.material.color = Color.white;
        // Each hit restarts the timer at 0.2 seconds, so repeated hits extend the white flash.
        flashCurrent = flashCountdown;
        flashEffect = true;
    }

    private void CountdownFlash()
    {
        if (flashEffect == true)
        {
            // Counts scaled time, so at 60 frames per second and normal speed the flash lasts
            // about 12 frames, and with time paused it stays white.
            flashCurrent -= Time.deltaTime;
            if (flashCurrent <= 0f)
            {
                flashEffect = false;
                flashCurrent = 0f;
                rendering.material.color = naturalColor;
            }
        }
    }
}
