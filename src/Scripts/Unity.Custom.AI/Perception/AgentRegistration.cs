/*
 * Pairs an agent's GameObject with its perception radius; it holds no logic.
 */
using UnityEngine;

namespace Unity.Custom.AI.Perception
{
	public class AgentRegistration
	{
		public float PerceptionRadius { get; set; }

		public GameObject AgentReference { get; set; }
	}
}
