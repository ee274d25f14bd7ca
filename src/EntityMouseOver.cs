/*
 * Shows an entity's status bars and info panels depending on whether the pointer is over this
 * object's collider and whether tactical pause is on. Each frame SenseMouseOver tests the pointer
 * and SetStatus applies the result, while a local paused flag flips on every
 * TacticalPauseBroadcast.
 */
using UnityEngine;
using UnityEngine.U2D;

public class EntityMouseOver : MonoBehaviour
{
    public GameObject statusBars;
    public GameObject infoPanels;

    private bool mouseOver;
    /// <summary>
    /// Starts false and flips on each broadcast received while enabled; it does not read
    /// TacticalMode.tacticalPause.
    /// </summary>
    private bool paused;

    void Update()
    {
        SenseMouseOver();
        SetStatus();
    }
    
    private void OnEnable()
    {
        Common.TacticalPauseBroadcast += TogglePaused;        
    }

    private void OnDisable()
    {
        Common.TacticalPauseBroadcast -= TogglePaused;        
    }

    private void TogglePaused()
    {
        paused = !paused;
    }

    void SenseMouseOver()
    {
        // A raycast with a zero direction finds only colliders that contain the pointer's world
        // point.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // casts ray from mouse position
        RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero);
        // checks if ray colliders hits something
        if (hit.collider != null)
        {
          // check that the object hit is the object the script is attached to
          mouseOver = hit.collider.gameObject == gameObject;
        }
        else
        {
          mouseOver = false;
        }
    }
    
    /// <summary>
    /// When unpaused, status bars follow the pointer and info panels stay hidden. When paused,
    /// status bars stay shown and info panels follow the pointer.
    /// </summary>
    void SetStatus()
    {
        infoPanels.SetActive(paused && mouseOver);
        if (!paused)
        {
            if (mouseOver)
            {
                statusBars.SetActive(true);
            }
            else if (!mouseOver)
            {
                statusBars.SetActive(false);
            }
            infoPanels.SetActive(false);
        }
        else if (paused)
        {
            statusBars.SetActive(true);
            if (mouseOver)
            {
                infoPanels.SetActive(true);
            }
            else if (!mouseOver)
            {
                infoPanels.SetActive(false);
            }
        }
    }
}
