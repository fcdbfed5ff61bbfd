/*
 * Base for objects whose OnHit BulletManager.Hit calls with damage and source.
 */
using UnityEngine;

namespace Unity.Custom.General
{
    public abstract class ShootableComponent : MonoBehaviour
    {
        public abstract void OnHit(float damage, object source);
    }
}
