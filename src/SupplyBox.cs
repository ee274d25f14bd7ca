/*
 * A carryable box that refills the reserve ammunition of a user's first two weapons, up to ten
 * times. TryUse calls Use only while uses remain, and SetFunctional turns the box's sensor,
 * collider and physics on or off together.
 */
using UnityEngine;

public class SupplyBox : MonoBehaviour
{
    public GameObject sensor;

    public bool mayCarry = true;

    private string category = "ammo";
    private short uses = 10;

    private void Use(GameObject user)
    {
        Weapon weaponOne = user.Control().actor.weaponsList[0];
        Weapon weaponTwo = user.Control().actor.weaponsList[1];
    
        if (category == "ammo")
        {
            // Reserve is set, not added to: a weapon with a 30-round magazine ends with 120
            // reserve rounds whatever it held before.
            weaponOne.reserveRounds = (short)(weaponOne.magazineCap * 4);
            weaponTwo.reserveRounds = (short)(weaponTwo.magazineCap * 4);
            uses--;
        }
    }

    public void TryUse(GameObject user)
    {
        if (uses > 0)
        {
            Use(user);
        }
    }

    public void SetFunctional(bool yayNay)
    {
        BoxCollider2D mapColliderControl = this.gameObject.GetComponent<BoxCollider2D>();
        Rigidbody2D deactivateGravity = this.gameObject.GetComponent<Rigidbody2D>();
        if (!yayNay)
        {
            sensor.SetActive(false);
            mapColliderControl.enabled = false;
            // A kinematic body is not moved by gravity or collisions.
            deactivateGravity.isKinematic = true;
            mayCarry = yayNay;
        }
        else
        {
            sensor.SetActive(true);
            mapColliderControl.enabled = true;
            deactivateGravity.isKinematic = false;
            mayCarry = yayNay;
        }
    }

    public void DoNothing()
    {
        
    }

}
