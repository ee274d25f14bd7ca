/*
 * Tints a cover object by its host's armor health while displayData is on. Awake saves the
 * original material color so FadeLogic(false) can restore it, and RenderColor picks green, yellow
 * or red at a fixed transparency each frame.
 */
using UnityEngine;

public class Cover : MonoBehaviour
{
    public GameObject hostObject;
    public Renderer rendering;
    public Color naturalColor;

    public readonly float opacity = 0.25f;
    public bool displayData;

    void Awake()
    {
        naturalColor = rendering.material.color;
    }
    
    void Update()
    {
        if (displayData)
        {
            RenderColor();
        }
    }

    public void FadeLogic(bool enterExit)
    {
        displayData = enterExit;
        if(!displayData)
            {
                rendering.material.color = naturalColor;
            }
    }

    private void RenderColor()
    {
        Color startColor = new Color();

        // Ratios from 0.11 to 0.5 give yellow, and ratios from 0 up to below 0.11 reach red; a
        // negative ratio keeps the default transparent black.
        float percentCheck = hostObject.Control().actor.armor.DamagePercent();
        if(percentCheck == 1.0f)
        {
            startColor = new Color(Color.green.r, Color.green.g, Color.green.b, opacity);
        }
        else if (percentCheck > 0.5f)
        {
            startColor = Color.green;
            startColor.a = opacity;
        }
        else if (percentCheck >= 0.11f && percentCheck <= 0.5f)
        {
            startColor = Color.yellow;
            startColor.a = opacity;
        }
        else if (percentCheck >= 0.0f && percentCheck <= 0.3f)
        {
            startColor = Color.red;
            startColor.a = opacity;
        }

        rendering.material.color = startColor;
    }
}
