/*
 * Stacks state machines so that only the newest one runs. Pushing suspends the one beneath and
 * starts the new one at a named state; popping exits the top's current state and resumes the one
 * below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Custom.FSM
{
	public class FSMStack
	{
		public List<FSMManager> managerStack;

		public FSMStack ()
		{
			managerStack = new List<FSMManager>();
		}

		public int ManagerCount{
            get
            {
                return managerStack.Count;
            }
		}

        /// <summary>
        /// The initial state is looked up by ID on the new manager, and StartMachine calls onEnter
        /// on it, so the ID must exist there.
        /// </summary>
        public void AddManager(FSMManager newManager, string initialState)
        {
            if(GetTopManager() != null)
            {
                GetTopManager().Suspend();
            }
            managerStack.Add(newManager);
            GetTopManager().StartMachine(newManager.GetStateByID(initialState));
        }

        /// <summary>
        /// Compares by reference, so this path never pushes the same manager instance twice.
        /// </summary>
        public void AddManagerOnce(FSMManager newManager, string initialState)
        {
            if(!managerStack.Contains(newManager))
            {
                AddManager(newManager, initialState);
            }
        }

        public void RemoveManager()
        {
            if(GetTopManager() != null)
            {
                GetTopManager().CurrentState.onExit();
                managerStack.Remove(GetTopManager());
                if(GetTopManager() != null)
                {
                    GetTopManager().Resume();
                }
            }
        }

        /// <summary>
        /// Only the top manager is ticked; the ones beneath stay suspended until they are
        /// uncovered.
        /// </summary>
        public void Update()
        {   
            if(GetTopManager() != null)
            {
                GetTopManager().Update();
            }
        }

        /// <summary>
        /// The top is the last list entry; null when the stack is empty.
        /// </summary>
        public FSMManager GetTopManager()
        {
            FSMManager currentManger = null;
            if (managerStack.Count > 0)
            {
                currentManger = managerStack[managerStack.Count - 1];
            }
            return currentManger;
        }

    }
}
