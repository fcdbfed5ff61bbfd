/*
 * Describes one perception stimulus: its type, position, creator, reach, priority and lifespan.
 * Agents use its helpers to test range, type and source, and to spot the same stim appearing again
 * at a new place. Age starts at zero in both constructors.
 */
using System;
using System.Collections.Generic;
using Unity.Custom.General;
using UnityEngine;

namespace Unity.Custom.AI.Perception
{
	public class  Stim : IComparer<Stim>
	{
	    public Stim(StimType type, Vector3 position, GameObject creator, float lifeSpan, AgentType agentTypeOfGenerator, bool isVisualStim, float radius, int priority)
	    {
	        Type = type;
	        Position = position;
	        Creator = creator;
	        LifeSpan = lifeSpan;
	        AgentTypeOfGenerator = agentTypeOfGenerator;
	        Age = 0f;
	        IsVisualStim = isVisualStim;
	        Radius = radius;
	        Priority = priority;
	    }

	    /// <summary>
	    /// Copies every descriptive field, SecondaryReference included, but restarts Age at zero so
	    /// the copy lives its full LifeSpan again.
	    /// </summary>
	    public Stim(Stim other)
	    {
	        AgentTypeOfGenerator = other.AgentTypeOfGenerator;
	        Type = other.Type;
	        IsVisualStim = other.IsVisualStim;
            Radius = other.Radius;
	        Position = other.Position;
	        Creator = other.Creator;
	        SecondaryReference = other.SecondaryReference;
	        Age = 0f;
	        LifeSpan = other.LifeSpan;
	        Priority = other.Priority;
	    }

	    public AgentType AgentTypeOfGenerator { get; set; }
	    public StimType Type { get; set; }
	    public bool IsVisualStim { get; set; }
	    public float Radius { get; set; }

	    public Vector3 Position { get; set; }

	    public GameObject Creator { get; set; }

	    public GameObject SecondaryReference { get; set; }

	    public float Age { get; set; }

	    public float LifeSpan { get; set; }

	    public int Priority { get; set; }

		/// <summary>
		/// True when both stims agree on type, creator, lifespan, generator type, radius and
		/// priority but differ in position; IsVisualStim and Age are never compared.
		/// </summary>
		public bool OnlyPositionIsDifferant(Stim other)
		{
            bool onlyPositionIsDifferant = false;
            // SecondaryReference must match only when both stims have one; if either is null it is
            // ignored.
            if (SecondaryReference != null && other.SecondaryReference != null)
            {
                // Position uses Unity's Vector3 inequality, which treats nearly equal positions as
                // equal, while LifeSpan and Radius are compared exactly.
                if (Type == other.Type && Creator == other.Creator && LifeSpan == other.LifeSpan && AgentTypeOfGenerator == other.AgentTypeOfGenerator && Radius == other.Radius &&
                    Priority == other.Priority && SecondaryReference == other.SecondaryReference && Position != other.Position)
                {
                    onlyPositionIsDifferant = true;
                }
            }
            else
            {
                if (Type == other.Type && Creator == other.Creator && LifeSpan == other.LifeSpan && AgentTypeOfGenerator == other.AgentTypeOfGenerator && Radius == other.Radius &&
                    Priority == other.Priority && Position != other.Position)
                {
                    onlyPositionIsDifferant = true;
                }
            }
		    return onlyPositionIsDifferant;
		}

		/// <summary>
		/// Overlap test on the sum of both radii: perception 10 plus radius 5 against a distance of
		/// 14 is in range, while exactly 15 is not.
		/// </summary>
		public bool IsWithinRange(AgentRegistration agent)
        {
            return agent.PerceptionRadius + Radius > Vector3.Distance(Position, agent.AgentReference.transform.position);
        }

        public bool IsOfType(StimType type)
        {
            return Type == type;
        }

        public bool IsGeneratorOfStim(GameObject generator)
        {
            return generator == Creator;
        }

	    public int Compare(Stim x, Stim y)
	    {
	        return 0;
	    }

	}
}
