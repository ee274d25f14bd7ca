using UnityEngine;

/// <summary>
/// Render certain objects a brighter color when they've been hit.
/// This particular class is getior to UI components- it is a hierarchy component
/// for individual game objects, shooting
/// objects in particular.
/// I suppose this ought to be a maintenance or managerial class, but I like keeping them further down in
/// the tree of game objects.
/// </summary>

public class HitRendering : MonoBehaviour
{
    private Renderer rendering;

    private Color naturalColor;
    /// <summary>
    /// Flash colour shown while the hit timer runs.
    /// </summary>
    private Color hitColor = Color.white;

    private float setMoments = 1;
    private float currentMoments;

    private Collider2D spriteBox;

    private bool isHit;

    // Start is called before the first frame update
    private void Start()
    {
        Assign();
    }

    // Update is called once per frame
    private void Update()
    {
        CountdownMoments();
    }

    private void Assign()
    {
        Debug.Log("Hit rendering started");
        rendering = gameObject.GetComponent<Renderer>();
        spriteBox = GetComponent<Collider2D>();
        // material gives this renderer its own copy, so recolouring one object leaves others
        // sharing the material unchanged.
        naturalColor = rendering.material.color;
    }

    public void StartHit()
    {
        Debug.Log("Got hit");
        isHit = true;
        currentMoments = setMoments;
        rendering.material.color = hitColor;
        // Collider is off during the flash so the object cannot take another hit until EndHit.
        spriteBox.enabled = false; //hack that should reside in the player-specific class
    }

    private void EndHit()
    {
        isHit = false;
        rendering.material.color = naturalColor;
        spriteBox.enabled = true;
        Debug.Log("Finishing hit logic");
    }

    private void CountdownMoments()
    {
        if (isHit)
        {
            currentMoments -= Time.deltaTime;
        }

        // currentMoments stays at or below 0 when not hit, so EndHit runs every such frame and
        // reapplies the natural colour.
        if (currentMoments <= 0)
        {
            EndHit();
        }
    }
}
