/*
 * Moves this object straight toward Destination at Speed units per second, easing its rotation
 * toward Destination's, and sets ReachedDestination once within StopDistance.
 */
using UnityEngine;

namespace Unity.Custom.General
{
    public class ChaseCamera : MonoBehaviour
    {
        public GameObject Destination;
        public float Speed;
        public float StopDistance;
        public float RotationSpeed;
        public bool ReachedDestination;

        void Update()
        {
            if (Destination != null)
            {
                if (Vector3.Distance(this.gameObject.transform.position, Destination.transform.position) > StopDistance)
                {
                    ReachedDestination = false;
                    Vector3 destanation = Destination.transform.position - this.gameObject.transform.position;
                    destanation.Normalize();
                    this.gameObject.transform.position += destanation * Speed * Time.deltaTime;
                    // Rotation only eases while moving; with RotationSpeed 5 and a 0.02 s frame,
                    // the Lerp covers 10% of the remaining turn.
                    this.gameObject.transform.rotation = Quaternion.Lerp(this.gameObject.transform.rotation, Destination.transform.rotation, RotationSpeed * Time.deltaTime);
                }
                else
                {
                    ReachedDestination = true;
                }
            }
        }
    }
}
