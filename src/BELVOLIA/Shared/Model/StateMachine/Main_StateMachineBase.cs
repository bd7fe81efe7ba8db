/*
 * Defines which states the main machine may move between and keeps one state object that matches
 * the current state. The constructor registers each allowed from/to pair with the generic
 * StateMachine base, which starts in Enter, and creates the Enter state object through the
 * factory. ChangeState asks the base to move and, on success, swaps in a fresh state object from
 * StateFactoryImpl; refused moves are logged. Debug output goes through a conditional method that
 * the DEBUG_OUT symbol defined here switches on.
 */
#define DEBUG_OUT

using System;
using System.Linq;

using Fendavel.MSystemHlp.Container;
using DlgManagerNS;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.Model.StateMachine
{
    internal class Main_StateMachineBase : StateMachine<AsyncMain_State>
    {
        /// <summary>
        /// Static, so every instance shares it: the id of the most recently constructed machine
        /// prefixes the debug output of all machines.
        /// </summary>
        private static string _ShortSessionID;
        private readonly StateFactory _factory;
        /// <summary>
        /// volatile, so a thread reading the field sees the latest reference written. This class
        /// replaces it only together with an accepted transition.
        /// </summary>
        protected volatile IState_Signals _stateobject;
 
        internal Main_StateMachineBase(string shortSessionID) : base(AsyncMain_State.Enter)
        {
            _ShortSessionID = shortSessionID;
            //// Setup permitted transitions.
            base.Allow(AsyncMain_State.Enter, AsyncMain_State.SplashScreen, "0");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.Loading, "0");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.Offline, "0/");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.Online, "0/");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.SpeedportManagement, "0/");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.Einstellung, "0/");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.MeinSpeedport, "0/");
            base.Allow(AsyncMain_State.SplashScreen, AsyncMain_State.Leave, "x");
            // Loading cannot go back to SplashScreen; its only targets are Offline, Online,
            // SpeedportManagement and Leave.
            base.Allow(AsyncMain_State.Loading, AsyncMain_State.Offline, "8");
            base.Allow(AsyncMain_State.Loading, AsyncMain_State.Online, "10");
            base.Allow(AsyncMain_State.Loading, AsyncMain_State.SpeedportManagement, "9");
            base.Allow(AsyncMain_State.Loading, AsyncMain_State.Leave, "x");
            // Offline is the only state besides SplashScreen that may move to Loading.
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Online, "/");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.SpeedportManagement, "/");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Einstellung, "8");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Feedback, "20");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.NetworkOverview, "18");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Security, "23");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.MeinSpeedport, "/11");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Leave, "8");
            base.Allow(AsyncMain_State.Offline, AsyncMain_State.Loading, "15");
            // Online can reach every page and status state and Leave, but not Loading or
            // SplashScreen.
            base.Allow(AsyncMain_State.Online, AsyncMain_State.Offline, "9");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.SpeedportManagement, "17");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.Einstellung, "9");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.NetworkOverview, "24");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.Feedback, "21");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.Security, "20");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.MeinSpeedport, "19");
            base.Allow(AsyncMain_State.Online, AsyncMain_State.Leave, "11");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Offline, "6");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Online, "/");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Einstellung, "/9");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Feedback, "/21");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.NetworkOverview, "/24");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Security, "/21");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.MeinSpeedport, "/18");
            base.Allow(AsyncMain_State.SpeedportManagement, AsyncMain_State.Leave, "/11");
            // Einstellung, NetworkOverview, Security, Feedback and MeinSpeedport can all reach
            // each other, the status states Offline, Online and SpeedportManagement, and Leave,
            // but none of them can reach Loading.
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.Offline, "23");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.Online, "23");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.SpeedportManagement, "26");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.MeinSpeedport, "25");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.Feedback, "25");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.NetworkOverview, "25");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.Security, "20");
            base.Allow(AsyncMain_State.Einstellung, AsyncMain_State.Leave, "22");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Offline, "24");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Online, "24");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.SpeedportManagement, "27");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.MeinSpeedport, "27");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Einstellung, "25");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Feedback, "25");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Security, "25");
            base.Allow(AsyncMain_State.NetworkOverview, AsyncMain_State.Leave, "28");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.Offline, "19");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.Online, "21");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.SpeedportManagement, "21");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.MeinSpeedport, "20");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.Einstellung, "25");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.Feedback, "25");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.NetworkOverview, "25");
            base.Allow(AsyncMain_State.Security, AsyncMain_State.Leave, "34");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.Offline, "25");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.Online, "25");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.SpeedportManagement, "27");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.MeinSpeedport, "27");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.Einstellung, "25");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.NetworkOverview, "25");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.Security, "25");
            base.Allow(AsyncMain_State.Feedback, AsyncMain_State.Leave, "25");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Offline, "9");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Online, "9");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.SpeedportManagement, "8");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Einstellung, "25");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Feedback, "25");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.NetworkOverview, "25");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Security, "25");
            base.Allow(AsyncMain_State.MeinSpeedport, AsyncMain_State.Leave, "25");
            // Closes the cycle back to the initial state.
            base.Allow(AsyncMain_State.Leave, AsyncMain_State.Enter, "0");
            // The first state object is made for Enter, the state handed to the base constructor.
            _factory = StateFactory.CreateFactory();
            _stateobject = _factory.NewState(base.CurrentState);
        }


        protected bool IsStatusPageState()
        {
            // True only in Offline, Online and SpeedportManagement.
            if ((AsyncMain_State.Offline != base.CurrentState)
                && (AsyncMain_State.Online != base.CurrentState)
                && (AsyncMain_State.SpeedportManagement != base.CurrentState))
            {
                return false;
            }
            return true;
        }


        public override void TransitionDebugOut(string str)
        {
            Debugout("state transition",str);
        }

        public override void StateDebugOut(string str)
        {
            Debugout("state signal", str);
        }

        /// <summary>
        /// Calls to this method compile only where DEBUG_OUT is defined, which the #define at the
        /// top of this file does. Without it, both debug overrides above would do nothing.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private static void Debugout(string label, string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(String.Format("({0}) {1}:{2}", _ShortSessionID, label, str));
        }

        public override string ToString()
        {
            // Example: "(currentState=Online,lastState=Offline)". Main_StateMachine adds this text
            // to its trace lines.
            return String.Format("(currentState={0},lastState={1})", base.CurrentState.ToString(), base.LastState.ToString());
        }

        protected AsyncMain_State ChangeState(AsyncMain_State to)
        {
            // oldState ends up holding the target on success, so the method returns the state that
            // is now current in both cases. Example: Offline to Online is accepted, a new
            // State_Online replaces _stateobject, and Online is returned.
            AsyncMain_State oldState = base.CurrentState;

            if (base.ChangeState(to))
            {
                oldState = to;
                _stateobject = _factory.NewState(to);
            }
            else
            {
                // A refused move keeps _stateobject unchanged. Example: Online to Loading is
                // logged as unallowed and Online is returned.
                StateDebugOut(String.Format("Unallowed transition from {0} to {1}",
                    base.CurrentState.ToString(),
                    to.ToString()));
            }
            return oldState;
        }
    }

    internal abstract class StateFactory
    {
        internal abstract IState_Signals NewState(AsyncMain_State state);


        protected StateFactory()
        {
        }

        /// <summary>
        /// Always returns a StateFactoryImpl, so the base class holds only the abstract type.
        /// </summary>
        internal static StateFactory CreateFactory()
        {
            return new StateFactoryImpl();
        }
    }

    internal class StateFactoryImpl : StateFactory
    {
        public StateFactoryImpl()
        {
        }

        /// <summary>
        /// Each call builds a new state object and stores the enum value in its _state, so
        /// per-instance fields start fresh on every transition. Every state used in the transition
        /// table has a case here, and any other value throws NotImplementedException.
        /// </summary>
        internal override IState_Signals NewState(AsyncMain_State state)
        {
            IState_Signals rs;
            switch (state)
            {
                case AsyncMain_State.Enter:
                    rs = new State_Enter { _state = state };
                    break;

                case AsyncMain_State.SplashScreen:
                    rs = new State_SplashScreen { _state = state };
                    break;

                case AsyncMain_State.Loading:
                    rs = new State_Loading { _state = state };
                    break;

                case AsyncMain_State.Offline:
                    rs = new State_Offline { _state = state };
                    break;

                case AsyncMain_State.Online:
                    rs = new State_Online { _state = state };
                    break;

                case AsyncMain_State.SpeedportManagement:
                    rs = new State_SpeedportManagement { _state = state };
                    break;

                case AsyncMain_State.Einstellung:
                    rs = new State_Einstellung { _state = state };
                    break;

                case AsyncMain_State.NetworkOverview:
                    rs = new State_NetworkOverview { _state = state };
                    break;

                case AsyncMain_State.Security:
                    rs = new State_Security { _state = state };
                    break;

                case AsyncMain_State.Feedback:
                    rs = new State_Feedback { _state = state };
                    break;

                case AsyncMain_State.MeinSpeedport:
                    rs = new State_MeinSpeedport { _state = state };
                    break;

                case AsyncMain_State.Leave:
                    rs = new State_Leave { _state = state };
                    break;

                default:
                    throw new NotImplementedException();
            }
            return rs;
        }
    }
}
