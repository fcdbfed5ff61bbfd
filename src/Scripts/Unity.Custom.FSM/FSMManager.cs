/*
 * Runs one finite state machine. States are registered, StartMachine enters a chosen one, and each
 * Update either fires the first valid transition of the current state or ticks that state.
 * StartMachine must run before Suspend, Resume or a running Update, since all of them call into
 * currentState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Custom.FSM
{
	public class FSMManager
	{
		private List<FSMState> states;
		private bool running;
		private FSMState currentState;

		public FSMManager ()
		{
			running = false;
			states = new List<FSMState> ();
		}

		public bool isRunning{
			get { 
				return running;
			}
			set{ 
				running = value;
			}
		}

		public FSMState CurrentState {
			get {
				return currentState;
			}
		}

		public void AddState(FSMState newState){
			if (newState != null) {
				states.Add (newState);
			} 
		}

		/// <summary>
		/// Returns null when no state has the ID; with duplicate IDs the last one registered wins,
		/// because the loop never stops early.
		/// </summary>
		public FSMState GetStateByID(string ID){
			FSMState returnState = null;
			foreach (FSMState state in states) {
				if (state.ID.Equals (ID)) {
					returnState = state;
				}
			}
			return returnState;
		}

		public void StartMachine(FSMState startState){
			currentState = startState;
			isRunning = true;
			currentState.onEnter ();
		}

		public void Suspend(){
			isRunning = false;
			currentState.onSuspend ();
		}

		public void Resume(){
			isRunning = true;
			currentState.onResume ();
		}

		/// <summary>
		/// Transitions are checked in the order added and only the first valid one fires; onUpdate
		/// runs only when none fired, so a new state's first onUpdate comes on the Update after its
		/// onEnter.
		/// </summary>
		public void Update(){
			bool transitioned = false;
			if (isRunning) {
				foreach (FSMTransition transition in currentState.Transitions) {
					if (!transitioned) {
						if (transition.isValid ()) {
							transitioned = true;
							currentState.onExit ();
							transition.onTransition ();
							currentState = transition.GetNextState ();
							CurrentState.onEnter ();
						}
					}
				}
				if (!transitioned) {
					currentState.onUpdate ();
				} 
			}
		}
	}
}
