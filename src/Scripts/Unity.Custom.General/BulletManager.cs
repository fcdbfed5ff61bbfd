/*
 * Static raycast helpers for shooting and sight. FireBullet casts a ray and passes the first
 * object hit to Hit, which applies damage only through a ShootableComponent. The other helpers
 * test range, line of sight and a yaw/pitch view cone; CanSeeTarget combines all three.
 */
using System;
using UnityEngine;

namespace Unity.Custom.General
{
	public class BulletManager
	{
		
		public BulletManager ()
		{
		}

		public static RaycastHit FireBullet(Vector3 origin, Vector3 direction, float maxDistance, float damage, object source)
		{
			RaycastHit CollisionInfo;
			Ray ray = new Ray(origin, direction);
			// If nothing lies within maxDistance, Hit is skipped and the returned RaycastHit has
			// no collider.
			if (Physics.Raycast (ray, out CollisionInfo, maxDistance))
			{
				Hit (CollisionInfo.collider.gameObject, damage, source);
			}
			return CollisionInfo;
		}
			
		/// <summary>
		/// Fires along the object's forward axis; offset is added in world space without rotating,
		/// and the object itself is the damage source.
		/// </summary>
		public static RaycastHit FireBullet(GameObject origin, Vector3 offset, float maxDistance, float damage)
		{
			return FireBullet (origin.transform.position + offset, origin.transform.forward, maxDistance, damage, origin);
		}

		public static void Hit(GameObject shootableObject, float damage, object source)
		{
			ShootableComponent shootable = shootableObject.GetComponent<ShootableComponent> ();
			if (shootable != null) {
				shootable.OnHit (damage, source);
			}
		}

		public static bool HasClearShot(Vector3 origin, GameObject target, float viewDistance){
			bool hasClearShot = false;
			if (Vector3.Distance (origin, target.transform.position) < viewDistance) {
				RaycastHit CollisionInfo;
				Ray ray = new Ray(origin, target.transform.position - origin);
				// The ray is unlimited, but only the first collider counts, and it must belong to
				// the target's own GameObject; a collider on a child gives false.
				if (Physics.Raycast(ray, out CollisionInfo))
				{
					if (CollisionInfo.collider.gameObject == target)
					{
						hasClearShot = true;
					}
				}
			}
			return hasClearShot;
		}

		public static bool IsWithinView(Transform eyes, GameObject target, float horizontalFOV, float verticalFOV, float viewDistance)
		{
			bool isWithinView = false;
			// A temporary object at the eyes is turned toward the target so that its Euler angles
			// give the yaw and pitch needed to face it. Each angle is then checked against its
			// field of view.
			GameObject temp = new GameObject ();
			temp.transform.position = eyes.position;
			temp.transform.rotation = eyes.rotation;
			temp.transform.LookAt (target.transform, temp.transform.up);//rotation
			if (Vector3.Distance (eyes.position, target.transform.position) < viewDistance) {
				if (Helper.IsWithinFieldOfView (eyes.eulerAngles.y, temp.transform.eulerAngles.y, horizontalFOV)) {
					if (Helper.IsWithinFieldOfView (eyes.eulerAngles.x, temp.transform.eulerAngles.x, verticalFOV)) {
						isWithinView = true;
					}
				}
			}
			UnityEngine.Object.Destroy (temp);
			return isWithinView;
		}

		public static bool CanSeeTarget(Transform eyes, GameObject target, float horizontalFOV, float verticalFOV, float viewDistance)
		{
			bool seesTarget = false;
			GameObject temp = new GameObject ();
			temp.transform.position = eyes.position;
			temp.transform.rotation = eyes.rotation;
			temp.transform.LookAt (target.transform, temp.transform.up);//rotation
			if (Vector3.Distance (eyes.position, target.transform.position) < viewDistance) {
				if (Helper.IsWithinFieldOfView (eyes.eulerAngles.y, temp.transform.eulerAngles.y, horizontalFOV)) {
					if (Helper.IsWithinFieldOfView (eyes.eulerAngles.x, temp.transform.eulerAngles.x, verticalFOV)) {
						if (HasClearShot (eyes.position, target, viewDistance)) {
							seesTarget = true;
						}
					}
				}
			}
			UnityEngine.Object.Destroy (temp);
			return seesTarget;
		}

	}
}
