/*
 * Base for FSM transitions: subclasses decide in isValid when to leave, and onTransition runs
 * between the old state's onExit and the target's onEnter.
 */
using UnityEngine;

namespace Unity.Custom.FSM
{
	public abstract class FSMTransition
	{
		private object parentObject;
		private FSMState nextState;

		public abstract bool isValid ();

		public FSMTransition(FSMState newState, object parentObj)
		{
			nextState = newState;
			parentObject = parentObj;
		}

		public object ParentObject {
			get {
				return parentObject;
			}
		}

		public FSMState GetNextState()
		{
			return nextState;
		}

		public virtual void onTransition(){}
	}
}
