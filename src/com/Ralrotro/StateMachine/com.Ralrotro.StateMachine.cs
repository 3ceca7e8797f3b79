using System.Collections.Generic;
using UnityEngine;

namespace com.Ralrotro.StateMachine
{
    [System.Serializable]
    public class State
    {
        /// <summary>
        /// Called when the machine switches to this state.
        /// </summary>
        /// <param name="oldState">The state we're switching from.</param>
        /// <param name="newState">The new state we're switching to (this state).</param>
        public delegate void Callback( State oldState, State newState );
        /// <summary>
        /// Key used in the machine's dictionary; its name is cached in EnumName.
        /// </summary>
        public System.Enum ID;      //Enum used for State ID
        public string EnumName;     //String name of the State ID
        public Callback OnBegin;    //Callback method to use when this state is entered
        public Callback OnEnd;      //Callback method to use when this state is exited
        public Callback OnUpdate;   //Callback method to use when ticking the machine that is using this state

        public State( System.Enum id, Callback OnBegin, Callback OnUpdate, Callback OnEnd )
        {
            this.ID = id;
            this.EnumName = id.ToString();
            this.OnBegin = OnBegin;
            this.OnEnd = OnEnd;
            this.OnUpdate = OnUpdate;
        }
    }


    /// <summary>
    /// Holds states keyed by enum ID and runs OnEnd, OnChangeState and OnBegin in that order when
    /// switching.
    /// </summary>
    public class StateMachine : MonoBehaviour
    {
        public State currentState;
        public State prevState;

        private Dictionary<System.Enum, State> states = new Dictionary<System.Enum, State>();

        /// <summary>
        /// Create and add a state.
        /// </summary>
        /// <returns>The created state</returns>
        public State AddState( System.Enum ID, State.Callback onBegin, State.Callback onUpdate, State.Callback onEnd )
        {
            State res = null;
            // Returns null for a duplicate ID and leaves the existing state in place.
            if( !states.ContainsKey(ID))
            {
                //No States with this ID exist yet
                //Create and add to dictionary
                res = new State(ID, onBegin, onUpdate, onEnd);
                states.Add(res.ID, res);
            }
            return res;
        }


        protected virtual void OnChangeState( State prevState, State currentState ) {}


        /// <summary>
        /// Switch to a state with a given ID
        /// </summary>
        public bool SetState( System.Enum stateId )
        {
            //Keep state of operation
            bool success = false;
            if( states.ContainsKey( stateId ))
            {
                //We have a state with that ID
                //Ok to switch
                State state = states[stateId];
                if(state != null)
                {
                    //Use reference equality to prevent state switching to
                    //the same state
                    if(currentState != state)
                    {
                        // prevState and currentState are updated before the callbacks, so OnEnd
                        // already sees the new state.
                        prevState = currentState;
                        currentState = state;
                        //If the current state is not null, then invoke its
                        //OnEnd callback
                        if(prevState != null)
                        {
                            if(prevState.OnEnd != null)
                            {
                                prevState.OnEnd(prevState, currentState);
                            }
                        }

                        OnChangeState( prevState, currentState );
                        //If the new state is not null, the invoke its
                        //OnBegin callback
                        if(state != null)
                        {
                            if(state.OnBegin != null)
                            {
                                state.OnBegin(prevState, currentState);
                            }
                        }
                    }
                }
                // True for any registered ID, even when no switch took place.
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Switch to the given state
        /// </summary>
        public bool SetState( State state )
        {
            // Throws if state is null, since its ID is read.
            return SetState( state.ID );
        }

        /// <summary>
        /// Call ticks the state machine which in turn calls the current
        /// state's OnUpdate callback
        /// </summary>
        protected virtual void Update()
        {
            // Ticks the current state every frame, passing the previous state along.
            if(currentState != null)
            {
                if(currentState.OnUpdate != null)
                {
                    currentState.OnUpdate(prevState, currentState);
                }
            }
        }

        /// <summary>
        /// Use this "destructor" to clean up fields
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Any call on the machine after destroy throws because the dictionary is null.
            states.Clear();
            states = null;
        }
    }
}
