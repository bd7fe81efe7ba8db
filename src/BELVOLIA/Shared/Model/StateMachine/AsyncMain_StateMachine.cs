using System.Linq;
using System.Windows.Threading;
using ObmeRia.Model;
using MCommon;
using LORRAVEX.Model;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.View;

namespace BELVOLIA.Shared.Model.StateMachine
{
	/// <summary>
	/// Base state in which every signal keeps the current state unless a subclass overrides it.
	/// Each subclass handles only the signals that mean something in its state.
	/// </summary>
	internal class State_SignalsBase : IState_Signals
	{ // This base class defines the behavior of a state
		/// <summary>
		/// This field must hold the state this object represents, because ToString returns it and
		/// every debug line prints it.
		/// </summary>
		public AsyncMain_State _state;


		public State_SignalsBase()
		{
		}


		/// <summary>
		/// Default handling of signal Start for all states.
		/// Default means staying in this particular state (the signal is uninteresting, using the concept "it doesnt care") unless a state overrides it.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>    
		public virtual AsyncMain_State Start(IStateContext context)
		{
			return DefaultSignalHandling("Start", context);
		}
		public virtual AsyncMain_State Stop(IStateContext context)
		{
			AsyncMain_State currentState = context.CurrentState;
			// Stop is not overridden by any state shown, so from every state it leads to Leave.
			// The current state read before it is not used.
			return context.ChangeState(AsyncMain_State.Leave);
		}
		/// <summary>
		/// 
		/// /////////////////////////// Perform start up steps (should not be initiated by the user) //////////////////////////////////
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public virtual AsyncMain_State Started(IStateContext context)
		{
			return DefaultSignalHandling("Started", context);
		}
		public virtual AsyncMain_State INeobleNor(IStateContext context)
		{
			return DefaultSignalHandling("INeobleNor", context);
		}
		public virtual AsyncMain_State SpeedportDetected(IStateContext context)
		{
			return DefaultSignalHandling("SpeedportDetected", context);
		}
		public virtual AsyncMain_State Offline(IStateContext context)
		{ // This signal can also be initiated by the user (TiV) in the Speedport overview page (as result of "lost" or "logout" of the speedport)
			return DefaultSignalHandling("Offline", context);
		}
		public virtual AsyncMain_State SpeedportLost(IStateContext context)
		{
			return DefaultSignalHandling("SpeedportLost", context);
		}
		/// <summary>
		/// 
		/// /////////////////////////// Switch2X the user initiates pressing one of the main buttons (Status, Einstell., Netzwerk, Security, Support, Home-Zentrale button) /////////////////////////////
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public virtual AsyncMain_State Switch2Status(IStateContext context)
		{
			return DefaultSignalHandling("Switch2Status", context);
		}
		public virtual AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return DefaultSignalHandling("Switch2Einstellung", context);
		}
		public virtual AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return DefaultSignalHandling("Switch2NetworkOverview", context);
		}
		public virtual AsyncMain_State Switch2Security(IStateContext context)
		{
			return DefaultSignalHandling("Switch2Security", context);
		}
		public virtual AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return DefaultSignalHandling("Switch2Feedback", context);
		}
		public virtual AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			return DefaultSignalHandling("Switch2MeinSpeedport", context);
		}
		public virtual AsyncMain_State WrongPage(IStateContext context, BELVOLIA.Shared.View.Helper.PageIDApp currentPageId, BELVOLIA.Shared.View.Helper.PageIDApp InsteadOfPageid)
		{
			return DefaultSignalHandling("WrongPage", context);
		}


		/// <summary>
		/// Default signal handling: The signal was not expected in this state and thus marked as incorret. For debugging, if not expected with a break point we see the causing signal on the call stack.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected AsyncMain_State DefaultSignalHandling(string label, IStateContext context)
		{
			// The state is read before logging so the caller gets it back unchanged. An unchanged
			// return is how a signal with no handling shows up.
			AsyncMain_State prevState = context.CurrentState;
			context.Debugout(string.Format("{0} - raising signal '{1}' (no special handling)", this, label));
			return prevState; // this indicates that the signal is outside of our known signals to handle (-indicated by no changed state)
		}


		/// <summary>
		/// Intentional handling for the specific state that is in by default, but there is already a signal in the queue to port(race condition), this case the 2. signal is ignored (e.g. Start after start or Start(again) out of menu CHECK ONLINE
		/// </summary>
		/// <param name="label"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected AsyncMain_State IgnoreSignalHandling(string label, IStateContext context)
		{
			// This returns the same unchanged state as DefaultSignalHandling. Only the log text
			// differs, so an expected, deliberately ignored signal can be told apart from an
			// unexpected one.
			AsyncMain_State prevState = context.CurrentState;
			context.Debugout(string.Format("{0} - raising signal '{1}' (special handling: Ignore)", this, label));
			return prevState; //-intentionally dont do anything, dont even leave the state
		}
		protected AsyncMain_State GoTo(IStateContext context, AsyncMain_State newState)
		{
			AsyncMain_State prevState = context.CurrentState;
			// Every transition goes through ChangeState, so whatever the context does on a state
			// change happens in this one place.
			return context.ChangeState(newState);
		}

		public override string ToString()
		{ // This ToString maps our states to the "user" state names (the ones we print in commands and communicate in the GUI)
			return _state.ToString();
		}


	}


	/// <summary>
	/// The first state - pass the first (initialization) signal in the event queue
	/// </summary>
	internal class State_Enter : State_SignalsBase
	{
		public State_Enter()
		{
		}
		public override AsyncMain_State Start(IStateContext context)
		{
			// Enter reacts only to Start. All other signals fall to the default and leave the
			// machine in Enter.
			return GoTo(context, AsyncMain_State.SplashScreen);
		}
	}
	internal class State_SplashScreen : State_SignalsBase
	{
		public State_SplashScreen()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			// When the app was not autostarted, every signal in the splash screen leads to
			// Loading. Only an autostart jumps straight to the page for the current connection.
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
			{
				// The checks run in a fixed order: router first, then online, and otherwise
				// Offline. A router present wins over the plain online check.
				if (context.HasSpeedport())
					return GoTo(context, AsyncMain_State.SpeedportManagement);
				else
				{
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
					else
						return GoTo(context, AsyncMain_State.Offline);
				}
			}
		}
		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Online);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.SpeedportManagement);

		}
		public override AsyncMain_State Offline(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Offline);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Offline);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.WasAppAutostarted() == false) 
				return GoTo(context, AsyncMain_State.Loading);
			else
			{
				if (context.HasSpeedport())
					return GoTo(context, AsyncMain_State.SpeedportManagement);
				else
				{
					// When neither the offline nor the online check holds, the signal is reported
					// as unhandled and the splash screen stays.
					if (context.IsOffline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Offline);
					else
						{
							if (context.IsOnline_NoSpeedport())
							return GoTo(context, AsyncMain_State.Online);
							else 
								return DefaultSignalHandling("Switch2Status", context);
						}
				}
			}

		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			if (context.WasAppAutostarted() == false) 
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			if (context.WasAppAutostarted() == false) 
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.NetworkOverview);
		}

		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
				return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.WasAppAutostarted() == false)
				return GoTo(context, AsyncMain_State.Loading);
			else
			{
				// Without a router the MeinSpeedport button is ignored, so the router page is
				// never reached without one. Every state shown follows this same rule.
				if (context.HasSpeedport())
					return GoTo(context, AsyncMain_State.MeinSpeedport);
				else
					return IgnoreSignalHandling("Switch2MeinSpeedport", context);
			}
		}
	}
	internal class State_Loading : State_SignalsBase
	{
		public State_Loading()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			// Loading leaves only once a best-route connection exists. Until then Started and
			// INeobleNor keep Loading, so a later signal has to move it on.
			if (context.HasBestRouteConnection())
			{
				if (context.HasSpeedport())
					return GoTo(context, AsyncMain_State.SpeedportManagement);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			}
			return DefaultSignalHandling("Started", context);
		}
		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			if (context.HasBestRouteConnection())
			{
				if (context.HasSpeedport())
					return GoTo(context, AsyncMain_State.SpeedportManagement);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			}

			return DefaultSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{
			// A detected router moves on only when a best route exists. The HasSpeedport check is
			// not made here.
			if (context.HasBestRouteConnection())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			
			return DefaultSignalHandling("SpeedportDetected", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			// When no check holds, Loading goes to Offline instead of staying, so the Status
			// button always leaves the loading page.
			return GoTo(context, AsyncMain_State.Offline);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}

		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_Offline : State_SignalsBase
	{
		public State_Offline()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			// A repeated Started signal after start-up is ignored, so it cannot re-run the
			// start-up decision.
			return IgnoreSignalHandling("Started", context);
		}
		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Online);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.SpeedportManagement);
		}
		public override AsyncMain_State Offline(IStateContext context)
		{ // When we are in the offline state the "Offline" signal must be ignored, since a redundant "TiV Offline" may be initiated after using the "go back" button after a Logout/"Speedport Gerät besitzer habe" ...
			// double "Offline" well not be reproducible since the DefaultSignalHandling that raises the TiV offline does not produce an new state (offline = offline) and then TiV is initiated only on a state change. 
			// But only the redundant signal is ignored, since the normal "INetOffline -> Offline" signal sequence is met with a change in state
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{ // When we are already in the offline state the user can press the Status button to "refresh" status, so we just stay in offline (alternatively refresh the INetX state)
			// The router check comes first. When the connection is still offline, the signal is
			// ignored under the label "Offline" rather than "Switch2Status".
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return IgnoreSignalHandling("Offline", context);    
			else
				if (context.IsOnline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
		public override AsyncMain_State WrongPage(IStateContext context, BELVOLIA.Shared.View.Helper.PageIDApp currentPageId, BELVOLIA.Shared.View.Helper.PageIDApp InsteadOfPageid)
		{
			// Only the loading page being shown while in Offline leads back to Loading. Any other
			// wrong page is reported and left as it is.
			if (currentPageId == PageIDApp.PageOM2b_Loading)
				return GoTo(context, AsyncMain_State.Loading);

			else
				return DefaultSignalHandling("WrongPage", context);
		}
	}
	internal class State_Online : State_SignalsBase
	{
		public State_Online()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}
		public override AsyncMain_State INeobleNor(IStateContext context)
		{ // When we are in the online state the "INeobleNor" signal must be ignored, since a redundant "TiV Online" may be initiated after using the "go back" button after a Logout/"Speedport Gerät besitzer habe" ...
			// But only the redundant signal is ignored, since the normal "INeobleNor -> Online" signal sequence is met with a change in state  
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// even when we have registering the Speedport starting offline we could not have shut the speedport off, told TiV and then connect the Speedport with out PSW. In the unprobable event we can promote this to the "good" Speedport status
			return GoTo(context, AsyncMain_State.SpeedportManagement);
		}
		public override AsyncMain_State Offline(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Offline);
		}

		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			// Here the offline check comes before the router check, unlike the other states.
			// Online with no router goes through GoTo to Online again instead of being ignored.
			if (context.IsOffline_NoSpeedport())
				return GoTo(context, AsyncMain_State.Offline);
			else
				if (context.IsOnline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Online);
				else
					if (context.HasSpeedport())
						return GoTo(context, AsyncMain_State.SpeedportManagement);

			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_SpeedportManagement : State_SignalsBase
	{
		public State_SpeedportManagement()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}
		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			// Only the label differs from a plain ignore; the state stays SpeedportManagement.
			return IgnoreSignalHandling("INeobleNor - Redundant well never happen, but consistency states side effects are expensive to reason), in fact we dont need this state when the default TiV offline is set/no speedport", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportDetected", context);
		}
		public override AsyncMain_State Offline(IStateContext context)
		{
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			// In router management, only losing the router leaves the page, and it goes to
			// Offline. INeobleNor, Offline and repeated detection are all ignored.
			return GoTo(context, AsyncMain_State.Offline);
		}

		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			// With a router present this goes through GoTo to SpeedportManagement again rather
			// than being ignored.
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
			else
					if (context.IsOnline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_Einstellung : State_SignalsBase
	{
		public State_Einstellung()
		{
		}
		/// <summary>
		/// The main pages (Einstellung, NetworkOverview, Security, Feedback, MeinSpeedport) ignore
		/// every connection signal. A connection change does not pull the user off the page they
		/// chose; it shows only after Status is pressed.
		/// </summary>
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}

		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// case TiV has error/is late/ was stopped/is broken
			return IgnoreSignalHandling("SpeedportDetected", context);
		}

		public override AsyncMain_State Offline(IStateContext context)
		{// from Speedport dings to Offline we have no chance to tell Speedport to tell TiV this state
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			// Pressing the button of the page already shown is ignored, so the page is not
			// reloaded.
			return IgnoreSignalHandling("Switch2Einstellung", context);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_NetworkOverview : State_SignalsBase
	{
		public State_NetworkOverview()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}

		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// case TiV has error/is late/ was stopped/is broken
			return IgnoreSignalHandling("SpeedportDetected", context);
		}

		public override AsyncMain_State Offline(IStateContext context)
		{// from Speedport dings to Offline we have no chance to tell Speedport to tell TiV this state
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return IgnoreSignalHandling("Switch2NetworkOverview", context);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_Security : State_SignalsBase
	{
		public State_Security()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}

		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// case TiV has error/is late/ was stopped/is broken
			return IgnoreSignalHandling("SpeedportDetected", context);
		}

		public override AsyncMain_State Offline(IStateContext context)
		{// from Speedport dings to Offline we have no chance to tell Speedport to tell TiV this state
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return IgnoreSignalHandling("Switch2Security", context);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_Feedback : State_SignalsBase
	{
		public State_Feedback()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}

		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// case TiV has error/is late/ was stopped/is broken
			return IgnoreSignalHandling("SpeedportDetected", context);
		}

		public override AsyncMain_State Offline(IStateContext context)
		{// from Speedport dings to Offline we have no chance to tell Speedport to tell TiV this state
			return IgnoreSignalHandling("Offline", context);
		}
		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			return IgnoreSignalHandling("SpeedportLost", context);
		}
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return IgnoreSignalHandling("Switch2Feedback", context);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.MeinSpeedport);
			else
				return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
	}
	internal class State_MeinSpeedport : State_SignalsBase
	{
		public State_MeinSpeedport()
		{
		}
		public override AsyncMain_State Started(IStateContext context)
		{
			return IgnoreSignalHandling("Started", context);
		}

		public override AsyncMain_State INeobleNor(IStateContext context)
		{
			return IgnoreSignalHandling("INeobleNor", context);
		}
		public override AsyncMain_State SpeedportDetected(IStateContext context)
		{// case TiV has error/is late/ was stopped/is broken
			return IgnoreSignalHandling("SpeedportDetected", context);
		}

		public override AsyncMain_State Offline(IStateContext context)
		{// from Speedport dings to Offline we have no chance to tell Speedport to tell TiV this state
			return IgnoreSignalHandling("Offline", context);
		}

		public override AsyncMain_State SpeedportLost(IStateContext context)
		{
			// While a router is still reported, the lost signal is ignored. Without one, the
			// router page is left for Offline or Online by the same checks Status uses.
			if (context.HasSpeedport())
				return IgnoreSignalHandling("//SpeedportLost - depends on whether XY ", context);
			else
				if (context.IsOffline_NoSpeedport())
				return GoTo(context, AsyncMain_State.Offline);
			else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			// This keeps the state, but it is logged under the label "Switch2Status".
			return DefaultSignalHandling("Switch2Status", context);
		}

		#region Quick implementaion without STATUS DETECTION  
		public override AsyncMain_State Switch2Status(IStateContext context)
		{
			if (context.HasSpeedport())
				return GoTo(context, AsyncMain_State.SpeedportManagement);
			else
				if (context.IsOffline_NoSpeedport())
					return GoTo(context, AsyncMain_State.Offline);
				else
					if (context.IsOnline_NoSpeedport())
						return GoTo(context, AsyncMain_State.Online);
			return DefaultSignalHandling("Switch2Status", context);
		}
		public override AsyncMain_State Switch2Einstellung(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Einstellung);
		}
		public override AsyncMain_State Switch2NetworkOverview(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.NetworkOverview);
		}
		public override AsyncMain_State Switch2Security(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Security);
		}
		public override AsyncMain_State Switch2Feedback(IStateContext context)
		{
			return GoTo(context, AsyncMain_State.Feedback);
		}
		public override AsyncMain_State Switch2MeinSpeedport(IStateContext context)
		{
			// Already on the router page, its button is ignored without checking for a router.
			return IgnoreSignalHandling("Switch2MeinSpeedport", context);
		}
		#endregion
	}
	internal class State_Leave : State_SignalsBase
	{
		public State_Leave()
		{
		}
		public override AsyncMain_State Start(IStateContext context)
		{
			// After Leave, only Start restarts the machine from Enter; every other signal is
			// unhandled. Start then needs a second Start from Enter to reach the splash screen.
			return GoTo(context, AsyncMain_State.Enter);
		}
	}
}
