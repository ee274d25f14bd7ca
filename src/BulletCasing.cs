using UnityEngine;

public class BulletCasing : MonoBehaviour
{
    /// <summary>
    /// Seconds until the casing destroys itself.
    /// </summary>
    float timer = 30;

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if(timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
