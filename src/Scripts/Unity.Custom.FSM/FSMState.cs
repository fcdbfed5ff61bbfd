/*
 * Base for FSM states. It keeps an ID, an untyped parent object through which subclasses reach
 * their owner, and an ordered list of transitions. The five hooks do nothing unless overridden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Custom.FSM
{
	public abstract class FSMState
	{
		private List<FSMTransition> transitions;
		private object parentObject;
		private string stateID;

		public FSMState (string ID, object parent)
		{
			stateID = ID;
			parentObject = parent;
			transitions = new List<FSMTransition> ();
		}

		public List<FSMTransition> Transitions {
			get {
				return transitions;
			}
			set {
				transitions = value;
			}
		}

		public object ParentObject {
			get {
				return parentObject;
			}
		}

		public string ID {
			get {
				return stateID;
			}
			set {
				stateID = value;
			}
		}

		/// <summary>
		/// Order matters: FSMManager scans first to last, so earlier transitions win when several
		/// are valid.
		/// </summary>
		public void AddTransition(FSMTransition newTransition){
			transitions.Add (newTransition);
		}
			
		public virtual void onEnter(){}

		public virtual void onExit(){}

		public virtual void onUpdate(){}

		public virtual void onSuspend(){}

		public virtual void onResume(){}

	}
}
