/*
 * Turns each adapter-manager callback into an event. Every IManagAdapterCallback operation wraps
 * its arguments in its own EventArgs class and raises it on the matching public
 * GenericEventHandlerList field, where subscribers attach their handlers. Because the class
 * implements IManagAdapterCallback, an instance can stand in wherever that callback is expected.
 * StateChanged, PrioChanged and IsAlive also write a tagged log line before they raise.
 */
namespace Fendavel.MInfraIS2.Proxy
{
    using System;
    using System.ServiceModel;

    public sealed partial class ManagAdapterCB2Events : IManagAdapterCallback {
        /// <summary>
        /// Prefixes the log lines below so they can be told apart in shared output.
        /// </summary>
        private const string LineTagEvents = "ManagAdapterCB2Events: ";
        /// <summary>
        /// The fields are public so code outside the class can attach handlers directly, and each
        /// list is created with the instance, before any callback can arrive.
        /// </summary>
        public Fendavel.MSystemHlp.GenericEventHandlerList<StateChangedEventArgs> StateChangedEvent = new Fendavel.MSystemHlp.GenericEventHandlerList<StateChangedEventArgs>();
        public Fendavel.MSystemHlp.GenericEventHandlerList<Database2WMIErrorEventArgs> Database2WMIErrorEvent = new Fendavel.MSystemHlp.GenericEventHandlerList<Database2WMIErrorEventArgs>();
        public Fendavel.MSystemHlp.GenericEventHandlerList<PrioChangedEventArgs> PrioChangedEvent = new Fendavel.MSystemHlp.GenericEventHandlerList<PrioChangedEventArgs>();
        public Fendavel.MSystemHlp.GenericEventHandlerList<IsAliveEventArgs> IsAliveEvent = new Fendavel.MSystemHlp.GenericEventHandlerList<IsAliveEventArgs>();
        public Fendavel.MSystemHlp.GenericEventHandlerList<SignalAdapterActionModeChangedEventArgs> SignalAdapterActionModeChangedEvent = new Fendavel.MSystemHlp.GenericEventHandlerList<SignalAdapterActionModeChangedEventArgs>();

        #region StateChangedEvent
        public sealed class StateChangedEventArgs : System.EventArgs {
            public readonly Fendavel.MInfraIS2.ManagerState NewState;
            /// <summary>
            /// The initializer runs before the constructor body, which then overwrites it with
            /// oldState, so subscribers always see the value that was passed in.
            /// </summary>
            public readonly Fendavel.MInfraIS2.ManagerState OldState = 0;

            internal StateChangedEventArgs(Fendavel.MInfraIS2.ManagerState newState, Fendavel.MInfraIS2.ManagerState oldState)
            {
                 NewState = newState; 
                 OldState = oldState;
            }
        }

        public void StateChanged(Fendavel.MInfraIS2.ManagerState newState, Fendavel.MInfraIS2.ManagerState oldState) {
            MSystemHlp.OutputHelper.WriteLine(LineTagEvents + "PState changed, Callback invoked."); 
            StateChangedEvent.RaiseGenericEvent(this, new StateChangedEventArgs(newState, oldState));
        }
        #endregion

        #region Database2WMIErrorEvent
        public sealed class Database2WMIErrorEventArgs : System.EventArgs
        {
            public readonly string str;

            public Database2WMIErrorEventArgs(string str)
            {
                this.str = str;
            }
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IManagAdapterCallback
        /// reference, and unlike StateChanged it writes no log line.
        /// </summary>
        void IManagAdapterCallback.Database2WMIError(string str) {
            Database2WMIErrorEvent.RaiseGenericEvent(this, new Database2WMIErrorEventArgs(str));
        }
        #endregion

        #region PrioChangedEvent
        /// <summary>
        /// Carries no data and has an internal constructor, so only this assembly creates it; the
        /// event itself is the whole signal.
        /// </summary>
        public sealed class PrioChangedEventArgs : System.EventArgs
        {
            internal PrioChangedEventArgs() { }
        }

        public void PrioChanged() {
            MSystemHlp.OutputHelper.WriteLine(LineTagEvents + "PPP Prio changed Callback invoked."); 
            PrioChangedEvent.RaiseGenericEvent(this, new PrioChangedEventArgs());
        }
        #endregion

        #region IsAliveEvent
        public sealed class IsAliveEventArgs : System.EventArgs
        {
            internal IsAliveEventArgs() { }
        }

        public void IsAlive() {
            MSystemHlp.OutputHelper.WriteLine(LineTagEvents + "Is_Alive Callback invoked.");
            IsAliveEvent.RaiseGenericEvent(this, new IsAliveEventArgs());
        }
        #endregion

        #region SignalAdapterActionModeChangedEvent
        public sealed class SignalAdapterActionModeChangedEventArgs : System.EventArgs
        {
            public readonly bool MasterSetNotInSync = false; // it is assumed to be true, if a change ist requested with a publicyear mask defined, on which the current masterset does not match
            public readonly string DeviceID;
            public readonly Fendavel.MInfraIS2.AdapterActionModeParams ActionModeParams;

            /// <summary>
            /// Public, unlike the state and priority args, so code in other assemblies can also
            /// build this args object.
            /// </summary>
            public SignalAdapterActionModeChangedEventArgs(string deviceID, Fendavel.MInfraIS2.AdapterActionModeParams actionModeParams, bool masterSetNotInSync) {
                     DeviceID = deviceID;
                     ActionModeParams = actionModeParams;
                     MasterSetNotInSync = masterSetNotInSync;
           }
        }

        /// <summary>
        /// Explicit like Database2WMIError, it forwards all three arguments unchanged and writes no
        /// log line.
        /// </summary>
        void IManagAdapterCallback.SignalAdapterActionModeChanged(
            string DeviceID, 
            Fendavel.MInfraIS2.AdapterActionModeParams ActionModeParams, 
            bool MasterSetNotInSync) 
        {
            SignalAdapterActionModeChangedEvent.RaiseGenericEvent(this, new SignalAdapterActionModeChangedEventArgs(DeviceID, ActionModeParams, MasterSetNotInSync));
        }
        #endregion
    }
}
