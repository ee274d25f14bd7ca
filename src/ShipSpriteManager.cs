/*
 * Shows the flare object while any of W, A, S or D is held and hides it otherwise, checked every
 * frame.
 */
using UnityEngine;

public class ShipSpriteManager : MonoBehaviour
{
    public Sprite shipHull;
    public GameObject shipFlare;

    void Start()
    {
        
    }

    void Update()
    {
        SimpleFlareScan();
    }

    void SimpleFlareScan()
    {
        if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            shipFlare.SetActive(true);
            // show flare view
        }
        else
        {
            shipFlare.SetActive(false);
        }
    }
}
