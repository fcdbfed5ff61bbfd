/*
 * Awake and OnDestroy keep a static count of live powerups.
 */
using UnityEngine;

namespace Unity.Custom.Powerups
{
	public class PowerupBASE : MonoBehaviour
	{
		public static int PowerupTotal;

		void Awake()
		{
			PowerupTotal++;
		}

		void OnDestroy()
		{
			PowerupTotal--;
		}
	}
}
