using UnityEngine;

public class FireControl : MonoBehaviour
{
  public ObjectPool objectPool;
  public float fireRate;

  private float fireTic;

  private bool mayFire;

  private void Start()
  {
    fireTic = 0f;
    mayFire = true;
  }

  private void Update()
  {
    ManageCooldown();
  }

  public void RequestFire()
  {
    // Blocks firing while time is paused, when the cooldown could not count down either.
    if (mayFire && Time.timeScale != 0f)
    {
      Fire();
    }
  }

  private void ManageCooldown()
  {
    if (fireTic > 0)
    {
      // Counts down in scaled seconds, so fireRate is seconds between shots; 0.25 allows four
      // shots a second.
      fireTic -= Time.deltaTime;
      mayFire = false;
    }
    else
    {
      mayFire = true;
    }
  }

  private void Fire()
  {
    //this just fires the projectile; this is fire control, and subordinate
    //to manager order
    mayFire = false;
    // Cooldown restarts on every shot; the next shot waits until fireTic drops to 0 or below.
    fireTic = fireRate;
    objectPool.Activate();
  }
}
