using UnityEngine;

public class AnchorPoint : MonoBehaviour
{
    /// <summary>
    /// Host, angle and distance are only stored here; this component's update does nothing with
    /// them.
    /// </summary>
    public GameObject host;
    public float angle = 45f;
    public float distance = 0f;
        
    // Update is called once per frame
    void Update()
    {
       
    }
}
