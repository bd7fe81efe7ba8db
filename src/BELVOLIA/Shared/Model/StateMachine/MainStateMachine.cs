/*
 * Defines the states of the main application state machine and the interfaces that link the
 * machine, its owner and its individual states. IMain_StateMachine receives external signals and
 * reports the current state. IState_Signals has one handler for each of these signals; each
 * handler receives an IStateContext and returns an AsyncMain_State. Through IStateContext a state
 * can query conditions, request a state change and write debug output.
 */
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.Model.StateMachine
{
    /// <summary>
    /// States of the main state machine
    /// </summary>
    internal enum AsyncMain_State
    {
        /// <summary>
        /// Enter is the first value and therefore zero; Leave is the last value.
        /// </summary>
        Enter,
        SplashScreen,
        Loading,
        Offline,
        Online,
        SpeedportManagement,
        Einstellung,
        MeinSpeedport,
        NetworkOverview,
        Security,
        Feedback,
        Leave
    }

    internal interface IMain_StateMachine
    {
        void Start();
        void Stop();
        void Started();
        void INeobleNor();
        void SpeedportDetected();
        void Offline();
        void SpeedportLost();
        void Switch2Status();
        void Switch2Einstellung();
        void Switch2NetworkOverview();
        void Switch2Security();
        void Switch2Feedback();
        void Switch2MeinSpeedport();
        void WrongPage(PageIDApp currentPageId, PageIDApp InsteadOfPageid);
        AsyncMain_State GetState();
    }

    internal interface IMain_StateMachineCB
    {
        bool HasSpeedport();
        bool IsOnline_NoSpeedport();
        bool IsOffline_NoSpeedport();
        bool HasBestRouteConnection();
        bool WasAppAutostarted();
        /// <summary>
        /// Takes the destination state first and the source state second, which is the reverse of
        /// from-to order.
        /// </summary>
        void ReactOnState(AsyncMain_State dest, AsyncMain_State source);
    }

    /// <summary>
    /// Offers the same five queries as IMain_StateMachineCB, and adds state change, debug output
    /// and the current state.
    /// </summary>
    internal interface IStateContext
    {
        bool HasSpeedport();
        bool IsOnline_NoSpeedport();
        bool IsOffline_NoSpeedport();
        bool HasBestRouteConnection();
        bool WasAppAutostarted();
        /// <summary>
        /// Takes the target state and returns an AsyncMain_State.
        /// </summary>
        AsyncMain_State ChangeState(AsyncMain_State to);
        void Debugout(string str);
        AsyncMain_State CurrentState { get; }
    }

    /// <summary>
    /// Matches IMain_StateMachine signal for signal, with GetState left out, and adds the
    /// IStateContext as the first parameter of each handler.
    /// </summary>
    internal interface IState_Signals
    {
        AsyncMain_State Start(IStateContext context);
        AsyncMain_State Stop(IStateContext context);
        AsyncMain_State Started(IStateContext context);
        AsyncMain_State INeobleNor(IStateContext context);
        AsyncMain_State SpeedportDetected(IStateContext context);
        AsyncMain_State Offline(IStateContext context);
        AsyncMain_State SpeedportLost(IStateContext context);
        AsyncMain_State Switch2Status(IStateContext context);
        AsyncMain_State Switch2Einstellung(IStateContext context);
        AsyncMain_State Switch2NetworkOverview(IStateContext context);
        AsyncMain_State Switch2Security(IStateContext context);
        AsyncMain_State Switch2Feedback(IStateContext context);
        AsyncMain_State Switch2MeinSpeedport(IStateContext context);
        AsyncMain_State WrongPage(IStateContext context, PageIDApp currentPageId, PageIDApp InsteadOfPageid);
    }
}
