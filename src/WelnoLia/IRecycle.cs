using UnityEngine;
//  May be unnecessary, correct by construction at this point.
namespace WelnoLia
{
    public interface IRecycle
    {
        /// <summary>
        /// Returns a pooled projectile to its home location.
        /// </summary>
        void Recycle(GameObject projectile, GameObject homeLocation);
    }
}
