/*
 * Wraps router operations behind one object. Each public operation logs a trace line, guards
 * access, forwards to the RtrManagment instance that Init creates, and returns that call's bool.
 * Nineteen events carry notifications through protected raise methods and public Signal methods,
 * and both read the same backing delegates. Detection, password check, forced termination,
 * connection and reboot requests take a shared busy flag on the settings object, set atomically
 * under a private lock, and fail at once with a BUSY trace when it is taken; the other operations
 * check the MAC with the settings object and then bracket the call with its enter and release
 * methods. The constructor only sets tracing and fills the model-name table, so Init must run
 * before any operation, Break or flag check, because the settings object and the break event are
 * created there.
 */
namespace Fendavel.RtrAgent
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Threading;
    using App.Discovery;

    /// <summary>
    /// Represents the TRtrAgent class.
    /// Logically not correct a3 object is per logical device 
    /// in current situation this is used for all devices, 
    /// to prevent problems we don;t allow parallel access!
    /// </summary>
    public sealed class TRtrAgent : IDisposable
    {
        #region Private Events

        /// <summary>
        /// Backing delegate for the detection event. It stays null until the first subscription and
        /// goes back to null once every handler is removed, which is why each raise and Signal
        /// method tests it for null before calling it.
        /// </summary>
        private TRtrAgent.TRtrAgentDetectionEventHandler m_detectionHandler;

        /// <summary>
        /// Check-state subscribers, held as one multicast delegate. Handlers run in the order they
        /// were added, and a handler added twice runs twice per raise.
        /// </summary>
        private TRtrAgent.TRtrAgentCheckStateEventHandler m_checkStateHandler;

        /// <summary>
        /// WLAN info subscribers. Both raise_m_TRtrAgentRtrAgentWLANGetInfoEventHandler and
        /// SignalTRtrAgentWLANGetInfoEventHandler read this one field, so a handler attached
        /// through the event is reached by callers of either method.
        /// </summary>
        private TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler m_wlanGetInfoHandler;

        /// <summary>
        /// Set-WLAN-config subscribers. Only the add and remove accessors of its event write this
        /// field, and they do so under the instance lock those accessors take.
        /// </summary>
        private TRtrAgent.TRtrAgentSetWLANConfigEventHandler m_setWLANConfigHandler;

        /// <summary>
        /// Set-channel subscribers. Their handlers receive TRtrAgentDoXXXEventArgs, the same
        /// argument type used by five other events, so a handler attached to several of those
        /// events cannot tell them apart by argument type alone.
        /// </summary>
        private TRtrAgent.TRtrAgentSetWLANChannelEventHandler m_setWLANChannelHandler;

        /// <summary>
        /// Get-WLAN-config subscribers. Each raise copies this reference first, so a handler
        /// removed on another thread while a raise is under way may still be called that one time.
        /// </summary>
        private TRtrAgent.TRtrAgentGetWLANConfigEventHandler m_getWLANConfigHandler;

        /// <summary>
        /// VoIP WAN data subscribers. While this is null, raising the event does nothing and
        /// returns without error.
        /// </summary>
        private TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler m_voipWANGetDataHandler;

        /// <summary>
        /// Subscribers for the existing telephone number event. This class builds none of the args
        /// objects itself and only passes on the one given to the raise or Signal call.
        /// </summary>
        private TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler m_existingTelefonNumbersHandler;

        /// <summary>
        /// Device info subscribers. Invoking this delegate runs every handler on the caller's
        /// thread, so the Signal or raise call returns only after all of them have returned.
        /// </summary>
        private TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler m_deviceInfoGetInfoHandler;

        /// <summary>
        /// Password check subscribers, typed with the shared TRtrAgentDoXXXEventArgs. Raising this
        /// event does not read or change the busy flag that CheckRouterPWD takes.
        /// </summary>
        private TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler m_checkRouterPWDHandler;

        /// <summary>
        /// Forced termination subscribers. If one handler throws, the handlers after it in the list
        /// are skipped and the exception reaches whoever called the raise or Signal method.
        /// </summary>
        private TRtrAgent.TRtrAgentDoForceTerminationEventHandler m_forceTerminationHandler;

        /// <summary>
        /// Connection request subscribers. Reading this reference outside the accessor lock is a
        /// single atomic read, so a raise sees the list either before or after a concurrent
        /// subscription, never a mix of both.
        /// </summary>
        private TRtrAgent.TRtrAgentDoRequestConnectionEventHandler m_requestConnectionHandler;

        /// <summary>
        /// Reboot request subscribers. Like the other DoXXX events, their handlers get no argument
        /// type of their own.
        /// </summary>
        private TRtrAgent.TRtrAgentDoRequestRebootEventHandler m_requestRebootHandler;

        /// <summary>
        /// Channel info subscribers. Removing a handler that was never added leaves this field as
        /// it is.
        /// </summary>
        private TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler m_wlanGetChannelInfoHandler;

        /// <summary>
        /// WAN total bytes subscribers. The sender passed to the raise is handed on unchanged, so
        /// handlers get whatever object the caller supplied.
        /// </summary>
        private TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler m_wanCommonGetTotalBytesHandler;

        /// <summary>
        /// Subscribers for reading the easy support state. Unlike the setter's event, these
        /// handlers get their own TRtrAgentGetEasySupportStateEventArgs type.
        /// </summary>
        private TRtrAgent.TRtrAgentGetEasySupportStateEventHandler m_getEasySupportStateHandler;

        /// <summary>
        /// Host-entries-completed subscribers. This is kept apart from the single host entry event,
        /// so code that wants both notifications must attach to both events.
        /// </summary>
        private TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler m_getHostEntriesCompletedHandler;

        /// <summary>
        /// Set-easy-support-state subscribers, which get the shared TRtrAgentDoXXXEventArgs rather
        /// than a type of their own.
        /// </summary>
        private TRtrAgent.TRtrAgentSetEasySupportStateEventHandler m_setEasySupportStateHandler;

        /// <summary>
        /// Single host entry subscribers. Each raise passes exactly one
        /// TRtrAgentSingleHostEntryEventArgs object to every handler in the list.
        /// </summary>
        private TRtrAgent.TRtrAgentSingleHostEntryEventHandler m_singleHostEntryHandler;

        #endregion

        #region Public Events

        #region M_TRtrAgentDetectionEventHandler


        /// <summary>
        /// Custom event accessors over m_detectionHandler. A += or -= from outside runs the add or
        /// remove body below instead of a compiler-generated one.
        /// </summary>
        public event TRtrAgent.TRtrAgentDetectionEventHandler m_TRtrAgentDetectionEventHandler
        {
            // Synchronized makes the accessor lock on this agent instance for its whole body, so
            // two threads subscribing at once cannot both read the old delegate and lose one
            // handler. It is a different lock from m_parallelAccessLock, so subscribing never
            // waits on the busy-flag check.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine returns a new delegate rather than changing the old one. With a
                // null field the result is just value, with a null value the field is unchanged,
                // and with A already subscribed, adding B gives the list A, B.
                m_detectionHandler = ((TRtrAgent.TRtrAgentDetectionEventHandler)System.Delegate.Combine(m_detectionHandler, value));
            }

            // Takes the same instance lock as the add accessor, so an add and a remove cannot
            // interleave their read and write of the field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove takes out the last occurrence of value's invocation list. For
                // the list A, B, A, removing A leaves A, B, and removing the only handler leaves
                // null.
                m_detectionHandler = ((TRtrAgent.TRtrAgentDetectionEventHandler)System.Delegate.Remove(m_detectionHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentDetectionEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentDetectionEventHandler(object value0, TRtrAgentDetectionEventArgs value1)
        {
            // Copying the field to a local keeps the null test and the call on one delegate
            // instance. A concurrent removal of the last handler between them therefore cannot
            // turn the call into a NullReferenceException.
            TRtrAgent.TRtrAgentDetectionEventHandler handler = this.m_detectionHandler;
            // With no subscribers the event is simply not raised; nothing is stored or queued for
            // handlers attached later.
            if (handler != null)
            {
                // The sender and args are passed as given. value0 is not compared with this
                // instance, and value1 is not checked for null.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentCheckStateEventHandler


        /// <summary>
        /// Accessors for the check-state event. They use the same locked Combine and Remove steps
        /// as the detection event and touch only m_checkStateHandler.
        /// </summary>
        public event TRtrAgent.TRtrAgentCheckStateEventHandler m_TRtrAgentCheckStateEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Handlers added later run later, so any ordering between check-state handlers
                // comes from the order in which they subscribed.
                m_checkStateHandler = ((TRtrAgent.TRtrAgentCheckStateEventHandler)System.Delegate.Combine(m_checkStateHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // With a null value, Delegate.Remove returns the field unchanged, so -= null does
                // nothing.
                m_checkStateHandler = ((TRtrAgent.TRtrAgentCheckStateEventHandler)System.Delegate.Remove(m_checkStateHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentCheckStateEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentCheckStateEventHandler(object value0, TRtrAgentCheckStateEventArgs value1)
        {
            // Local snapshot. A handler added on another thread after this read is first called on
            // the next raise.
            TRtrAgent.TRtrAgentCheckStateEventHandler handler = this.m_checkStateHandler;
            if (handler != null)
            {
                // Runs synchronously on the raising thread; this method returns only when every
                // handler has finished.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentRtrAgentWLANGetInfoEventHandler


        /// <summary>
        /// The public Signal method for this event is SignalTRtrAgentWLANGetInfoEventHandler. Its
        /// name differs from the event's, yet both this event's raise method and that Signal method
        /// invoke m_wlanGetInfoHandler.
        /// </summary>
        public event TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler m_TRtrAgentRtrAgentWLANGetInfoEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Adding a multicast delegate appends its whole invocation list in order, so
                // subscribing a combined A+B adds both A and B.
                m_wlanGetInfoHandler = ((TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler)System.Delegate.Combine(m_wlanGetInfoHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a combined A+B takes it out only when A, B appear in that order as a
                // contiguous run in the current list; otherwise the list is left unchanged.
                m_wlanGetInfoHandler = ((TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler)System.Delegate.Remove(m_wlanGetInfoHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentRtrAgentWLANGetInfoEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentRtrAgentWLANGetInfoEventHandler(object value0, TRtrAgentWLANGetInfoEventArgs value1)
        {
            // Snapshot taken once, so the null test and the call below use the same delegate.
            TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler handler = this.m_wlanGetInfoHandler;
            if (handler != null)
            {
                // An exception thrown by a WLAN info handler ends this raise and propagates to its
                // caller.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentSetWLANConfigEventHandler


        /// <summary>
        /// Event for WLAN configuration writes. Its handlers receive
        /// TRtrAgentSetWLANConfigEventArgs.
        /// </summary>
        public event TRtrAgent.TRtrAgentSetWLANConfigEventHandler m_TRtrAgentSetWLANConfigEventHandler
        {
            // Instance-level lock. Any outside code that locks on this agent object contends with
            // subscriptions to this event as well.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_setWLANConfigHandler = ((TRtrAgent.TRtrAgentSetWLANConfigEventHandler)System.Delegate.Combine(m_setWLANConfigHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing while no handler is attached leaves the field null.
                m_setWLANConfigHandler = ((TRtrAgent.TRtrAgentSetWLANConfigEventHandler)System.Delegate.Remove(m_setWLANConfigHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentSetWLANConfigEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentSetWLANConfigEventHandler(object value0, TRtrAgentSetWLANConfigEventArgs value1)
        {
            // Local copy for the same reason as in the other raise methods: the field may be
            // replaced between test and call.
            TRtrAgent.TRtrAgentSetWLANConfigEventHandler handler = this.m_setWLANConfigHandler;
            if (handler != null)
            {
                // Handlers see the args object as passed, so changes one handler makes to it are
                // visible to the handlers after it.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentSetWLANChannelEventHandler


        /// <summary>
        /// Set-channel event over m_setWLANChannelHandler.
        /// </summary>
        public event TRtrAgent.TRtrAgentSetWLANChannelEventHandler m_TRtrAgentSetWLANChannelEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Each subscription replaces the field with a new delegate, so a raise that
                // already took its snapshot is not affected by this add.
                m_setWLANChannelHandler = ((TRtrAgent.TRtrAgentSetWLANChannelEventHandler)System.Delegate.Combine(m_setWLANChannelHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Remove works on delegate equality: a handler for the same method on the same
                // target counts as the same handler, even if it was created separately.
                m_setWLANChannelHandler = ((TRtrAgent.TRtrAgentSetWLANChannelEventHandler)System.Delegate.Remove(m_setWLANChannelHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentSetWLANChannelEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentSetWLANChannelEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Snapshot of the set-channel subscribers.
            TRtrAgent.TRtrAgentSetWLANChannelEventHandler handler = this.m_setWLANChannelHandler;
            if (handler != null)
            {
                // value1 is the shared DoXXX args type, and this method passes it on without
                // inspecting it.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentGetWLANConfigEventHandler


        /// <summary>
        /// Get-WLAN-config event. Its add and remove bodies lock on the instance like all the other
        /// events here.
        /// </summary>
        public event TRtrAgent.TRtrAgentGetWLANConfigEventHandler m_TRtrAgentGetWLANConfigEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null field returns value itself, so the first subscriber becomes
                // the whole field.
                m_getWLANConfigHandler = ((TRtrAgent.TRtrAgentGetWLANConfigEventHandler)System.Delegate.Combine(m_getWLANConfigHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_getWLANConfigHandler = ((TRtrAgent.TRtrAgentGetWLANConfigEventHandler)System.Delegate.Remove(m_getWLANConfigHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentGetWLANConfigEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentGetWLANConfigEventHandler(object value0, TRtrAgentGetWLANConfigEventArgs value1)
        {
            // Taken once so that the test and the call agree.
            TRtrAgent.TRtrAgentGetWLANConfigEventHandler handler = this.m_getWLANConfigHandler;
            if (handler != null)
            {
                // Every get-WLAN-config handler receives the same args object in turn.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgenTVoIPWANGetDataEventHandler
        
        /// <summary>
        /// VoIP WAN data event, backed by m_voipWANGetDataHandler.
        /// </summary>
        public event TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler m_TRtrAgenTVoIPWANGetDataEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Appends to the VoIP list under the instance lock.
                m_voipWANGetDataHandler = ((TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler)System.Delegate.Combine(m_voipWANGetDataHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove returns null when the removed handler was the last one, which
                // puts the event back into its unsubscribed state.
                m_voipWANGetDataHandler = ((TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler)System.Delegate.Remove(m_voipWANGetDataHandler, value));
            }
        }


        /// <summary>
        /// Raises the M_TRtrAgenTVoIPWANGetDataEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgenTVoIPWANGetDataEventHandler(object value0, TRtrAgenTVoIPWANGetDataEventArgs value1)
        {
            // Local copy of the VoIP handler list.
            TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler handler = this.m_voipWANGetDataHandler;
            if (handler != null)
            {
                // Any exception from a handler is not caught here.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgenTGetExistingTelefonNumbersEventHandler


        /// <summary>
        /// Event for existing telephone numbers; its handlers take
        /// TRtrAgenTExistingTelefonNumbersEventArgs.
        /// </summary>
        public event TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler m_TRtrAgenTGetExistingTelefonNumbersEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // A handler subscribed twice appears twice in the list and is called twice per
                // raise.
                m_existingTelefonNumbersHandler = ((TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler)System.Delegate.Combine(m_existingTelefonNumbersHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // One -= takes out only one of two duplicate subscriptions.
                m_existingTelefonNumbersHandler = ((TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler)System.Delegate.Remove(m_existingTelefonNumbersHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgenTGetExistingTelefonNumbersEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgenTGetExistingTelefonNumbersEventHandler(object value0, TRtrAgenTExistingTelefonNumbersEventArgs value1)
        {
            // Snapshot of the telephone number subscribers.
            TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler handler = this.m_existingTelefonNumbersHandler;
            if (handler != null)
            {
                // Handlers run one after another in subscription order.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler


        /// <summary>
        /// Device info event, backed by m_deviceInfoGetInfoHandler.
        /// </summary>
        public event TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler m_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Same locked Combine as the other events.
                m_deviceInfoGetInfoHandler = ((TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler)System.Delegate.Combine(m_deviceInfoGetInfoHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // A -= from inside a running handler changes only the field, so the current raise
                // still finishes its snapshot list.
                m_deviceInfoGetInfoHandler = ((TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler)System.Delegate.Remove(m_deviceInfoGetInfoHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler(object value0, TRtrAgentDeviceInfoGetInfoEventArgs value1)
        {
            // Snapshot of the device info subscribers.
            TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler handler = this.m_deviceInfoGetInfoHandler;
            if (handler != null)
            {
                // The call returns after the last device info handler returns.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentDoCheckRouterPWDEventHandler


        /// <summary>
        /// Password check event. It is separate from the busy flag that CheckRouterPWD takes.
        /// </summary>
        public event TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler m_TRtrAgentDoCheckRouterPWDEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Subscribing does not wait on the busy flag or m_parallelAccessLock, so handlers
                // can be attached while a flag-guarded operation is running.
                m_checkRouterPWDHandler = ((TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler)System.Delegate.Combine(m_checkRouterPWDHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_checkRouterPWDHandler = ((TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler)System.Delegate.Remove(m_checkRouterPWDHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentDoCheckRouterPWDEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentDoCheckRouterPWDEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Snapshot of the password check subscribers.
            TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler handler = this.m_checkRouterPWDHandler;
            if (handler != null)
            {
                // Passes the shared DoXXX args object through unchanged.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentDoForceTerminationEventHandler


        /// <summary>
        /// Forced termination event.
        /// </summary>
        public event TRtrAgent.TRtrAgentDoForceTerminationEventHandler m_TRtrAgentDoForceTerminationEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // The instance lock is held only while the new delegate is built and stored.
                m_forceTerminationHandler = ((TRtrAgent.TRtrAgentDoForceTerminationEventHandler)System.Delegate.Combine(m_forceTerminationHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_forceTerminationHandler = ((TRtrAgent.TRtrAgentDoForceTerminationEventHandler)System.Delegate.Remove(m_forceTerminationHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentDoForceTerminationEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentDoForceTerminationEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Snapshot of the termination subscribers.
            TRtrAgent.TRtrAgentDoForceTerminationEventHandler handler = this.m_forceTerminationHandler;
            if (handler != null)
            {
                // A throwing handler stops the remaining termination handlers.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentDoRequestConnectionEventHandler


        /// <summary>
        /// Connection request event.
        /// </summary>
        public event TRtrAgent.TRtrAgentDoRequestConnectionEventHandler m_TRtrAgentDoRequestConnectionEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Adding the same handler to this event and to another DoXXX event makes it
                // receive both notifications through one argument type.
                m_requestConnectionHandler = ((TRtrAgent.TRtrAgentDoRequestConnectionEventHandler)System.Delegate.Combine(m_requestConnectionHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_requestConnectionHandler = ((TRtrAgent.TRtrAgentDoRequestConnectionEventHandler)System.Delegate.Remove(m_requestConnectionHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentDoRequestConnectionEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentDoRequestConnectionEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Local copy of the connection request list.
            TRtrAgent.TRtrAgentDoRequestConnectionEventHandler handler = this.m_requestConnectionHandler;
            if (handler != null)
            {
                // Sender and args are forwarded exactly as received.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentDoRequestRebootEventHandler


        /// <summary>
        /// Reboot request event.
        /// </summary>
        public event TRtrAgent.TRtrAgentDoRequestRebootEventHandler m_TRtrAgentDoRequestRebootEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Locked append to the reboot subscriber list.
                m_requestRebootHandler = ((TRtrAgent.TRtrAgentDoRequestRebootEventHandler)System.Delegate.Combine(m_requestRebootHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_requestRebootHandler = ((TRtrAgent.TRtrAgentDoRequestRebootEventHandler)System.Delegate.Remove(m_requestRebootHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentDoRequestRebootEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentDoRequestRebootEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Snapshot of the reboot subscribers.
            TRtrAgent.TRtrAgentDoRequestRebootEventHandler handler = this.m_requestRebootHandler;
            if (handler != null)
            {
                // Synchronous call into every reboot handler in turn.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentWLANGetChannelInfoEventHandler


        /// <summary>
        /// Channel info event; its handlers get TRtrAgentWLANGetChannelInfoEventArgs.
        /// </summary>
        public event TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler m_TRtrAgentWLANGetChannelInfoEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combine keeps earlier handlers first.
                m_wlanGetChannelInfoHandler = ((TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler)System.Delegate.Combine(m_wlanGetChannelInfoHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_wlanGetChannelInfoHandler = ((TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler)System.Delegate.Remove(m_wlanGetChannelInfoHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentWLANGetChannelInfoEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentWLANGetChannelInfoEventHandler(object value0, TRtrAgentWLANGetChannelInfoEventArgs value1)
        {
            // Snapshot of the channel info subscribers.
            TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler handler = this.m_wlanGetChannelInfoHandler;
            if (handler != null)
            {
                // No handler result is collected, since the delegate returns void.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler


        /// <summary>
        /// WAN total bytes event.
        /// </summary>
        public event TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Locked append under the instance monitor.
                m_wanCommonGetTotalBytesHandler = ((TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler)System.Delegate.Combine(m_wanCommonGetTotalBytesHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_wanCommonGetTotalBytesHandler = ((TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler)System.Delegate.Remove(m_wanCommonGetTotalBytesHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler(object value0, TRtrAgentWANCommonGetTotalBytesEventArgs value1)
        {
            // Snapshot of the WAN total bytes subscribers.
            TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler handler = this.m_wanCommonGetTotalBytesHandler;
            if (handler != null)
            {
                // Forwards the caller's sender and args.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentGetEasySupportStateEventHandler


        /// <summary>
        /// Event for reading the easy support state.
        /// </summary>
        public event TRtrAgent.TRtrAgentGetEasySupportStateEventHandler m_TRtrAgentGetEasySupportStateEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // The first subscriber becomes the field itself.
                m_getEasySupportStateHandler = ((TRtrAgent.TRtrAgentGetEasySupportStateEventHandler)System.Delegate.Combine(m_getEasySupportStateHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_getEasySupportStateHandler = ((TRtrAgent.TRtrAgentGetEasySupportStateEventHandler)System.Delegate.Remove(m_getEasySupportStateHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentGetEasySupportStateEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentGetEasySupportStateEventHandler(object value0, TRtrAgentGetEasySupportStateEventArgs value1)
        {
            // Snapshot of the get-easy-support-state subscribers.
            TRtrAgent.TRtrAgentGetEasySupportStateEventHandler handler = this.m_getEasySupportStateHandler;
            if (handler != null)
            {
                // Runs on the thread that raised it.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentGetHostEntriesCompletedEventHandler


        /// <summary>
        /// Host-entries-completed event.
        /// </summary>
        public event TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler m_TRtrAgentGetHostEntriesCompletedEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Locked append to the completion list.
                m_getHostEntriesCompletedHandler = ((TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler)System.Delegate.Combine(m_getHostEntriesCompletedHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_getHostEntriesCompletedHandler = ((TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler)System.Delegate.Remove(m_getHostEntriesCompletedHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentGetHostEntriesCompletedEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentGetHostEntriesCompletedEventHandler(object value0, TRtrAgentGetHostEntriesCompletedEventArgs value1)
        {
            // Snapshot of the completion subscribers.
            TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler handler = this.m_getHostEntriesCompletedHandler;
            if (handler != null)
            {
                // Each completion handler receives the same args object.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentSetEasySupportStateEventHandler


        /// <summary>
        /// Event for setting the easy support state; it shares TRtrAgentDoXXXEventArgs with the
        /// other DoXXX events.
        /// </summary>
        public event TRtrAgent.TRtrAgentSetEasySupportStateEventHandler m_TRtrAgentSetEasySupportStateEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Locked append to the setter's list.
                m_setEasySupportStateHandler = ((TRtrAgent.TRtrAgentSetEasySupportStateEventHandler)System.Delegate.Combine(m_setEasySupportStateHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_setEasySupportStateHandler = ((TRtrAgent.TRtrAgentSetEasySupportStateEventHandler)System.Delegate.Remove(m_setEasySupportStateHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentSetEasySupportStateEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentSetEasySupportStateEventHandler(object value0, TRtrAgentDoXXXEventArgs value1)
        {
            // Snapshot of the setter's subscribers.
            TRtrAgent.TRtrAgentSetEasySupportStateEventHandler handler = this.m_setEasySupportStateHandler;
            if (handler != null)
            {
                // An exception from a handler propagates to the raiser.
                handler(value0, value1);
            }
        }


        #endregion

        #region M_TRtrAgentSingleHostEntryEventHandler


        /// <summary>
        /// Single host entry event.
        /// </summary>
        public event TRtrAgent.TRtrAgentSingleHostEntryEventHandler m_TRtrAgentSingleHostEntryEventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Locked append to the single-entry list.
                m_singleHostEntryHandler = ((TRtrAgent.TRtrAgentSingleHostEntryEventHandler)System.Delegate.Combine(m_singleHostEntryHandler, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_singleHostEntryHandler = ((TRtrAgent.TRtrAgentSingleHostEntryEventHandler)System.Delegate.Remove(m_singleHostEntryHandler, value));
            }
        }

        /// <summary>
        /// Raises the M_TRtrAgentSingleHostEntryEventHandler event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_m_TRtrAgentSingleHostEntryEventHandler(object value0, TRtrAgentSingleHostEntryEventArgs value1)
        {
            // Snapshot of the single-entry subscribers.
            TRtrAgent.TRtrAgentSingleHostEntryEventHandler handler = this.m_singleHostEntryHandler;
            if (handler != null)
            {
                // Each raise delivers one entry's args to every handler.
                handler(value0, value1);
            }
        }


        #endregion

        #endregion

        #region Events as methods

        #region M_TRtrAgentDetectionEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentDetectionEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDetectionEventHandler(object sender, TRtrAgentDetectionEventArgs e)
        {
            // Public counterpart of the detection raise method, with the same snapshot and null
            // test. Any holder of the agent can call it, including the settings object that Init
            // creates with a reference to this agent.
            TRtrAgent.TRtrAgentDetectionEventHandler handler = this.m_detectionHandler;
            if (handler != null)
            {
                // sender comes from the caller, so handlers that need the agent must not assume
                // sender is this instance.
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentCheckStateEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentCheckStateEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentCheckStateEventHandler(object sender, TRtrAgentCheckStateEventArgs e)
        {
            // Reads m_checkStateHandler once, exactly as the protected raise method does.
            TRtrAgent.TRtrAgentCheckStateEventHandler handler = this.m_checkStateHandler;
            if (handler != null)
            {
                // With no subscriber this returns without doing anything.
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentRtrAgentWLANGetInfoEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentRtrAgentWLANGetInfoEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentWLANGetInfoEventHandler(object sender, TRtrAgentWLANGetInfoEventArgs e)
        {
            // Reads m_wlanGetInfoHandler, the same field the WLAN info event maintains, despite
            // this method's shorter name.
            TRtrAgent.TRtrAgentRtrAgentWLANGetInfoEventHandler handler = this.m_wlanGetInfoHandler;
            if (handler != null)
            {
                // Handlers run before this method returns.
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentSetWLANConfigEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentSetWLANConfigEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentSetWLANConfigEventHandler(object sender, TRtrAgentSetWLANConfigEventArgs e)
        {
            // Public entry point for the set-WLAN-config notification.
            TRtrAgent.TRtrAgentSetWLANConfigEventHandler handler = this.m_setWLANConfigHandler;
            if (handler != null)
            {
                // A throwing handler ends the call here with that exception.
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentGetWLANConfigEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentGetWLANConfigEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentGetWLANConfigEventHandler(object sender, TRtrAgentGetWLANConfigEventArgs e)
        {
            // Snapshot of the get-WLAN-config handlers.
            TRtrAgent.TRtrAgentGetWLANConfigEventHandler handler = this.m_getWLANConfigHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgenTVoIPWANGetDataEventHandler

        /// <summary>
        /// Signals the M_TRtrAgenTVoIPWANGetDataEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgenTVoIPWANGetDataEventHandler(object sender, TRtrAgenTVoIPWANGetDataEventArgs e)
        {
            // Reads the VoIP WAN data subscribers once.
            TRtrAgent.TRtrAgenTVoIPWANGetDataEventHandler handler = this.m_voipWANGetDataHandler;
            if (handler != null)
            {
                // Calls them in subscription order.
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgenTGetExistingTelefonNumbersEventHandler

        /// <summary>
        /// Signals the M_TRtrAgenTGetExistingTelefonNumbersEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e)
        {
            // Snapshot of the telephone number subscribers.
            TRtrAgent.TRtrAgenTGetExistingTelefonNumbersEventHandler handler = this.m_existingTelefonNumbersHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDeviceInfoGetInfoEventHandler(object sender, TRtrAgentDeviceInfoGetInfoEventArgs e)
        {
            // Device info Signal, reading the same field as its event's raise method.
            TRtrAgent.TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler handler = this.m_deviceInfoGetInfoHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentDoCheckRouterPWDEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentDoCheckRouterPWDEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDoCheckRouterPWDEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Password check Signal. Calling it neither sets nor clears the busy flag.
            TRtrAgent.TRtrAgentDoCheckRouterPWDEventHandler handler = this.m_checkRouterPWDHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentDoForceTerminationEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentDoForceTerminationEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDoForceTerminationEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Termination Signal over the shared DoXXX args type.
            TRtrAgent.TRtrAgentDoForceTerminationEventHandler handler = this.m_forceTerminationHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentDoRequestConnectionEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentDoRequestConnectionEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDoRequestConnectionEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Connection request Signal.
            TRtrAgent.TRtrAgentDoRequestConnectionEventHandler handler = this.m_requestConnectionHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentDoRequestRebootEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentDoRequestRebootEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentDoRequestRebootEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Reboot request Signal.
            TRtrAgent.TRtrAgentDoRequestRebootEventHandler handler = this.m_requestRebootHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentSetWLANChannelEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentSetWLANChannelEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentSetWLANChannelEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Set-channel Signal. It sits after the reboot Signal, but reads the same field as the
            // set-channel event's accessors.
            TRtrAgent.TRtrAgentSetWLANChannelEventHandler handler = this.m_setWLANChannelHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentWLANGetChannelInfoEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentWLANGetChannelInfoEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentWLANGetChannelInfoEventHandler(object sender, TRtrAgentWLANGetChannelInfoEventArgs e)
        {
            // Channel info Signal.
            TRtrAgent.TRtrAgentWLANGetChannelInfoEventHandler handler = this.m_wlanGetChannelInfoHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentWANCommonGetTotalBytesEventHandler(object sender, TRtrAgentWANCommonGetTotalBytesEventArgs e)
        {
            // Reads m_wanCommonGetTotalBytesHandler under a shorter method name than the event's.
            TRtrAgent.TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler handler = this.m_wanCommonGetTotalBytesHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentGetEasySupportStateEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentGetEasySupportStateEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentGetEasySupportStateEventHandler(object sender, TRtrAgentGetEasySupportStateEventArgs e)
        {
            // Get-easy-support-state Signal.
            TRtrAgent.TRtrAgentGetEasySupportStateEventHandler handler = this.m_getEasySupportStateHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentGetHostEntriesCompletedEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentGetHostEntriesCompletedEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentGetHostEntriesCompletedEventHandler(object sender, TRtrAgentGetHostEntriesCompletedEventArgs e)
        {
            // Host-entries-completed Signal.
            TRtrAgent.TRtrAgentGetHostEntriesCompletedEventHandler handler = this.m_getHostEntriesCompletedHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentSetEasySupportStateEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentSetEasySupportStateEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentSetEasySupportStateEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            // Set-easy-support-state Signal using the shared DoXXX args.
            TRtrAgent.TRtrAgentSetEasySupportStateEventHandler handler = this.m_setEasySupportStateHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region M_TRtrAgentSingleHostEntryEventHandler

        /// <summary>
        /// Signals the M_TRtrAgentSingleHostEntryEventHandler event handler on behalf of the component.
        /// </summary>
        public void SignalTRtrAgentSingleHostEntryEventHandler(object sender, TRtrAgentSingleHostEntryEventArgs e)
        {
            // Single host entry Signal; it can run once per entry, each call with its own args.
            TRtrAgent.TRtrAgentSingleHostEntryEventHandler handler = this.m_singleHostEntryHandler;
            if (handler != null)
            {
                // Handlers finish before the caller continues to the next entry.
                handler(sender, e);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentDetectionEventHandler event.
        /// </summary>
        public delegate void TRtrAgentDetectionEventHandler(object sender, TRtrAgentDetectionEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentCheckStateEventHandler event.
        /// </summary>
        public delegate void TRtrAgentCheckStateEventHandler(object sender, TRtrAgentCheckStateEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentRtrAgentWLANGetInfoEventHandler event.
        /// </summary>
        public delegate void TRtrAgentRtrAgentWLANGetInfoEventHandler(object sender, TRtrAgentWLANGetInfoEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentSetWLANConfigEventHandler event.
        /// </summary>
        public delegate void TRtrAgentSetWLANConfigEventHandler(object sender, TRtrAgentSetWLANConfigEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentGetWLANConfigEventHandler event.
        /// </summary>
        public delegate void TRtrAgentGetWLANConfigEventHandler(object sender, TRtrAgentGetWLANConfigEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgenTVoIPWANGetDataEventHandler event.
        /// </summary>
        public delegate void TRtrAgenTVoIPWANGetDataEventHandler(object sender, TRtrAgenTVoIPWANGetDataEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgenTGetExistingTelefonNumbersEventHandler event.
        /// </summary>
        public delegate void TRtrAgenTGetExistingTelefonNumbersEventHandler(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler event.
        /// </summary>
        public delegate void TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler(object sender, TRtrAgentDeviceInfoGetInfoEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentDoCheckRouterPWDEventHandler event.
        /// </summary>
        public delegate void TRtrAgentDoCheckRouterPWDEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentDoForceTerminationEventHandler event.
        /// </summary>
        public delegate void TRtrAgentDoForceTerminationEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentDoRequestConnectionEventHandler event.
        /// </summary>
        public delegate void TRtrAgentDoRequestConnectionEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentDoRequestRebootEventHandler event.
        /// </summary>
        public delegate void TRtrAgentDoRequestRebootEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentSetWLANChannelEventHandler event.
        /// </summary>
        public delegate void TRtrAgentSetWLANChannelEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentWLANGetChannelInfoEventHandler event.
        /// </summary>
        public delegate void TRtrAgentWLANGetChannelInfoEventHandler(object sender, TRtrAgentWLANGetChannelInfoEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler event.
        /// </summary>
        public delegate void TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler(object sender, TRtrAgentWANCommonGetTotalBytesEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentGetEasySupportStateEventHandler event.
        /// </summary>
        public delegate void TRtrAgentGetEasySupportStateEventHandler(object sender, TRtrAgentGetEasySupportStateEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentGetHostEntriesCompletedEventHandler event.
        /// </summary>
        public delegate void TRtrAgentGetHostEntriesCompletedEventHandler(object sender, TRtrAgentGetHostEntriesCompletedEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentSetEasySupportStateEventHandler event.
        /// </summary>
        public delegate void TRtrAgentSetEasySupportStateEventHandler(object sender, TRtrAgentDoXXXEventArgs e);

        /// <summary>
        /// Represents the delegate that is used to handle the M_TRtrAgentSingleHostEntryEventHandler event.
        /// </summary>
        public delegate void TRtrAgentSingleHostEntryEventHandler(object sender, TRtrAgentSingleHostEntryEventArgs e);


        #region Attributes instance variables
        /// <summary>
        /// This variable is used to hold model data
        /// </summary>
        public TR64ModelNameListEntry[] m_TR64ModelNameList;

        /// <summary>
        /// Created by Init and null until then. Every operation, and the busy flag it carries, goes
        /// through this one object, so all MACs and all callers of this agent share it.
        /// </summary>
        private RtrManagment TRtrAgentSettings;

        /// <summary>
        /// Becomes true once Init has finished its setup, and nothing in this class sets it back,
        /// so a completed setup is not repeated.
        /// </summary>
        private bool m_blRtrAgentElementIsInitialised;

        /// <summary>
        /// This event is used to break for sockets
        /// </summary>
        private ManualResetEvent m_ma;

        /// <summary>
        /// Set to false by Init and to true by Break; Break writes it before signalling m_ma.
        /// </summary>
        private bool m_blBreakDetected;

        /// <summary>
        /// Makes the check and set of the shared busy flag one step.
        /// </summary>
        private readonly object m_parallelAccessLock = new object();

        #endregion Attributes

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the TRtrAgent class.
        /// </summary>
        /// <param name="traceOn">If true switch on</param>
        public TRtrAgent([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            // Ouput is used through its type name, so TraceOn is a static setting. Building a
            // second agent with a different flag switches tracing for every agent, and Init can
            // change it again.
            Ouput.TraceOn = traceOn;
            // The agent starts uninitialised. The settings object and the break event stay null
            // until Init, so operations, Break and the busy-flag check need Init first or they
            // throw NullReferenceException.
            this.m_blRtrAgentElementIsInitialised = false;


            // Builds a new table for each agent: 32 model-name entries plus a closing marker. The
            // mapping is many-to-one, e.g. three entries map to TR64_W720_V and three to
            // TR64_W700_V, so a router type cannot be turned back into a single name. A reader
            // that stops at the marker sees nothing placed after it, so new entries belong before
            // it.
            TR64ModelNameListEntry[] lola = new TR64ModelNameListEntry[] {         
                    new TR64ModelNameListEntry(EmbeddedResources.ao(13254), MTOCFG_ROUTERTYP.TR64_W701_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13287), MTOCFG_ROUTERTYP.TR64_W502_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13306), MTOCFG_ROUTERTYP.TR64_W502_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13351), MTOCFG_ROUTERTYP.TR64_W502_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13362), MTOCFG_ROUTERTYP.TR64_W502_VTC),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13407), MTOCFG_ROUTERTYP.TR64_W502_VTC),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13452), MTOCFG_ROUTERTYP.TR64_W720_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13471), MTOCFG_ROUTERTYP.TR64_W700_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13490), MTOCFG_ROUTERTYP.TR64_W700_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13521), MTOCFG_ROUTERTYP.TR64_W502_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13568), MTOCFG_ROUTERTYP.TR64_W900_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13601), MTOCFG_ROUTERTYP.TR64_AVM_7170),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13648), MTOCFG_ROUTERTYP.TR64_W920_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13681), MTOCFG_ROUTERTYP.TR64_W721_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13714), MTOCFG_ROUTERTYP.TR64_W722_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13747), MTOCFG_ROUTERTYP.TR64_W503_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13780), MTOCFG_ROUTERTYP.TR64_W503_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13825), MTOCFG_ROUTERTYP.TR64_W303_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13870), MTOCFG_ROUTERTYP.TR64_W303_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13915), MTOCFG_ROUTERTYP.TR64_W720_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13946), MTOCFG_ROUTERTYP.TR64_W700_V),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(13979), MTOCFG_ROUTERTYP.TR64_W720_V),
                    
                    new TR64ModelNameListEntry(EmbeddedResources.ao(14012), MTOCFG_ROUTERTYP.TR64_W503_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14029), MTOCFG_ROUTERTYP.TR64_W503_VTC),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14074), MTOCFG_ROUTERTYP.TR64_W722_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14119), MTOCFG_ROUTERTYP.TR64_W722_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14150), MTOCFG_ROUTERTYP.TR64_W504_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14195), MTOCFG_ROUTERTYP.TR64_W504_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14228), MTOCFG_ROUTERTYP.TR64_W723_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14245), MTOCFG_ROUTERTYP.TR64_W723_VTA),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14290), MTOCFG_ROUTERTYP.TR64_W723_VTB),

                    new TR64ModelNameListEntry(EmbeddedResources.ao(14335), MTOCFG_ROUTERTYP.TR64_W921_V),

                    // Marker to stop parsing
                    new TR64ModelNameListEntry("", MTOCFG_ROUTERTYP.UNKNOWN)
            };

            // Stored in a public writable field, so any holder of the agent can replace or edit
            // the table after construction.
            m_TR64ModelNameList = lola;
        }
        #endregion

        #region DLLExport Functions

        #region Detection

        /// <summary>
        /// Start detectuion
        /// </summary>
        /// <param name="strGatewayIP">Gateway IP address</param>
        /// <param name="bOnlyTR064Detect">If true detect only TR064</param>
        /// <param name="Refer">channel</param>
        /// <param name="duration">Time in sec to work in automatic mode,if zero only one detect sequence is started</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool StartDetect(string strGatewayIP, [MarshalAs(UnmanagedType.U1)] bool bOnlyTR064Detect, int Refer, int duration)
        {
            // Starts false, so both a BUSY rejection and a failed detection return false; only the
            // trace line tells them apart.
            bool bResult = false;
            // Logged before the busy check, so a rejected attempt still leaves a trace line with
            // its Refer, IP and duration.
            Ouput.WriteLine($"TRtrAgent::StartDetect() ID {Refer} IP {strGatewayIP} Duration {duration}");

            // Does not wait. Example: StartDetect and RequestReboot arrive together; the one that
            // takes m_parallelAccessLock first sees false and sets the flag, and the other sees
            // true and returns false at once.
            if (this.TryEnterProtectedParallelAccess())
            {
                // TryEnterProtectedParallelAccess has set the flag before detection starts, so a
                // second flag-guarded call arriving meanwhile takes the BUSY branch.
                try
                {
                    // Runs while the flag is held. Until this call returns, every other
                    // flag-guarded call on this agent is rejected. Duration and Refer are passed
                    // through unchanged.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentModelDetect(strGatewayIP, bOnlyTR064Detect, Refer, duration);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // In finally, so the flag is cleared even when detection throws. Without it,
                    // every later flag-guarded call would report BUSY for the rest of the agent's
                    // life.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                // The flag is left alone here, because this caller never set it.
                Ouput.WriteLine($"TRtrAgent::StartDetect() BUSY");
            }

            return bResult;
        }

        /// <summary>
        /// Start detection
        /// </summary>
        /// <param name="strGatewayIP">Gateway IP address</param>
        /// <param name="strDeviceIDAdapter">adapter to use, you can leave it empty, if parameter strGatewayIP is specified</param>
        /// <param name="bOnlyTR064Detect">If true detect only TR064</param>
        /// <param name="Refer">channel</param>
        /// <param name="duration">Time in sec to work in automatic mode, if zero only one detect sequence is started</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool StartDetectEx(string strGatewayIP, string strDeviceIDAdapter, [MarshalAs(UnmanagedType.U1)] bool bOnlyTR064Detect, int Refer, int duration)
        {
            // Same result rule as StartDetect: false for both BUSY and failure. An exception from
            // detection propagates after the finally has cleared the flag.
            bool bResult = false;
            // The adapter id is logged as given. Its parameter comment allows it to be empty when
            // an IP is supplied, and this method passes it on without checking.
            Ouput.WriteLine($"TRtrAgent::StartDetectEx() ID {Refer} IP {strGatewayIP} Adapter {strDeviceIDAdapter} Duration {duration}");

            // Uses the same single flag as StartDetect, so a detection with an adapter and one
            // without cannot overlap on this agent.
            if (this.TryEnterProtectedParallelAccess())
            {
                try
                {
                    // Calls the TRtrAgentModelDetect overload that also takes the adapter id; the
                    // extra string argument selects it at compile time.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentModelDetect(strGatewayIP, strDeviceIDAdapter, bOnlyTR064Detect, Refer, duration);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // Cleared in finally, as in StartDetect.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                // Rejected without touching the flag.
                Ouput.WriteLine($"TRtrAgent::StartDetectEx() BUSY");
            }

            return bResult;
        }
        #endregion

        #region General Functions


        /// <summary>
        /// Start state check
        /// PEER HAS TO BE DETECTED BEFORE 
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>		
        [return: MarshalAs(UnmanagedType.U1)]
        public bool StartRtrState(MacAddress mac, int Refer)
        {
            // Stays false when the MAC check fails; in that case the settings object is asked
            // nothing beyond the check.
            bool bResult = false;
            // mac.ToString() is evaluated for the trace before the MAC is checked.
            Ouput.WriteLine($"TRtrAgent::StartRtrState() ID {Refer} MAC {mac.ToString()}");

            // This path uses the MAC check instead of the shared busy flag. When the check fails,
            // neither the enter nor the release call is made, so the two stay paired.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Entered before the try, so if entering throws, the finally does not release a
                // hold that was never taken. Once it returns, the finally guarantees the matching
                // release for the same mac.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentModelState(mac, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                // Rejected MACs produce this second trace line after the opening one.
                Ouput.WriteLine($"TRtrAgent::StartRtrState() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        /// Get wlan info step : GetInfo

        /// Gets general infomation about the wireless network.The result differs, if you have a repeater network
        /// 
        /// GetInfo returns a TR64_WLAN_INFO structure with information about the wlan settings
        /// 
        /// This is useful for automatic channel and power settings
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetWLANGetInfo(MacAddress mac, string strGatewayIP, int Refer)
        {
            // Stays false when the MAC is rejected; otherwise it takes the settings call's result
            // directly, without the intermediate local the neighbouring methods use.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetWLANGetInfo() ID {Refer} MAC {mac.ToString()}");

            // Same check, enter, call, release order as StartRtrState. strGatewayIP is not
            // validated here and reaches TRtrAgentDo_WLANGetInfo as given.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // The release in finally receives the same mac as this enter; changing one without
                // the other would unbalance them.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                // The try begins right after the enter, so nothing can throw between taking the
                // hold and the point from which the finally applies.
                try
                {
                    // call program code
                    bResult = this.TRtrAgentSettings.TRtrAgentDo_WLANGetInfo(mac, strGatewayIP, Refer);
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::StartRtrWLANGetInfo() no valid Mac: {mac.ToString()}");
            }


            return bResult;
        }

        /// <summary>
        /// Set new wlan config step : SetConfig
        /// SetConfig changes the existing wlan settings. A reboot is necessary.
        /// use TWLANConfigData as input
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <param name="pWLANConfigSet">structure TWLANConfigSet</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoWLANConfigSet(MacAddress mac, string strGatewayIP, int Refer, TWLANTransferConfigData pWLANConfigSet)
        {
            // false covers both a rejected MAC and a failed configuration write.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::DoWLANConfigSet() ID {Refer} MAC {mac.ToString()}");

            // pWLANConfigSet is passed through unchanged and is not checked for null here.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Taken for the duration of the configuration write only.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_WLANConfigSet(mac, strGatewayIP, Refer, pWLANConfigSet);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                // The configuration object is ignored when the MAC is rejected.
                Ouput.WriteLine($"TRtrAgent::DoWLANConfigSet() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        /// get wlan config data
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetWLANConfigData(MacAddress mac, string strGatewayIP, int Refer)
        {
            // Returns the read call's result; this method has no out parameter, so the bool is all
            // it hands back.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetWLANConfigData() ID {Refer} MAC {mac.ToString()}");

            // Per-MAC guarded like the other read operations.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Paired with the release in finally.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentWLANGet(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetWLANConfigData() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        ///  VoipWANGetData
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetVoIPData(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false when the MAC is rejected or the VoIP read fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetVoIPData() ID {Refer} MAC {mac.ToString()}");

            // MAC check first; the gateway IP is passed on unchecked.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Held only while TRtrAgentDo_VoIPWANGetData runs.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_VoIPWANGetData(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetVoIPData() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        /// Get dial numbers
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetExistingTelefonNumbers(MacAddress mac, string strGatewayIP, int Refer)
        {
            // The trace is written before validation, so every call leaves at least one line.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetExistingTelefonNumbers() ID {Refer} MAC {mac.ToString()}");

            // Invalid MAC: skip the settings call and return false.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Paired with the release in finally, even if the read throws.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_ExistingTelefonNumbersGet(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetExistingTelefonNumbers() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Set PWX new channel
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <param name="pWLANSetWLANChannel">structure TSetWLANChannel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoSetWLANChannel(MacAddress mac, string strGatewayIP, int Refer, TSetWLANChannelData pWLANSetWLANChannel)
        {
            // false for a rejected MAC or a failed channel change.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::DoSetWLANChannel() ID {Refer} MAC {mac.ToString()}");

            // pWLANSetWLANChannel is handed on as is, with no range or null check here.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Entered outside the try so a failed enter is not followed by a release.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_WLANSetChannel(mac, strGatewayIP, Refer, pWLANSetWLANChannel);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::DoSetWLANChannel() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Start deive Info
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetDeviceInfoGetInfo(MacAddress mac, string strGatewayIP, int Refer)
        {
            // The result comes straight from TRtrAgentDo_DeviceInfoGetInfo when the MAC is
            // accepted.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetDeviceInfoGetInfo() ID {Refer} MAC {mac.ToString()}");

            // Same per-MAC guard as the WLAN methods.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Held for the single device info call.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bResult = this.TRtrAgentSettings.TRtrAgentDo_DeviceInfoGetInfo(mac, strGatewayIP, Refer);
                }
                finally
                {
                
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetDeviceInfoGetInfo() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        #endregion
        #endregion

        #region DLLExport Functions

        /// <summary>
        /// this function is called to init the TRtrAgent ruling component
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Init([MarshalAs(UnmanagedType.U1)]bool traceOn)
        {
            // Set unconditionally below, so the declaration carries no default.
            bool bReturnValue;

            // Runs before the initialised check, so a repeated Init still changes the static trace
            // switch even though it rebuilds nothing.
            Ouput.TraceOn = traceOn;

            // Guards the one-time setup: a later Init keeps the existing settings object, event
            // and break state.
            if (m_blRtrAgentElementIsInitialised != true)
            {
                // Logged only by the call that performs the setup.
                Ouput.WriteLine($"TRtrAgent::Init() TraceOn = {traceOn}");
                // The settings object receives this agent, and from now on every operation in this
                // class goes through it.
                this.TRtrAgentSettings = new RtrManagment(this);

                // Cleared before the event is created, so a fresh agent starts with no break
                // recorded.
                this.m_blBreakDetected = false;
                // Created unsignalled. Only Break sets it, and a ManualResetEvent stays signalled
                // until Reset is called, which nothing in this class does.
                this.m_ma = new ManualResetEvent(false);
                // Hands the event to the settings object, so a later Set from Break acts on the
                // same instance the settings object holds.
                this.TRtrAgentSettings.TRtrAgentInit(this.m_ma);

                // Set last. If TRtrAgentInit throws, the flag stays false and a later Init builds
                // the settings object and event again.
                this.m_blRtrAgentElementIsInitialised = true;
            }


            // Always true: the method reports no failure, whether it did the setup now or earlier.
            bReturnValue = true;

            return bReturnValue;
        }
        #endregion

        #region Interface definition
        /// <summary>
        /// force break
        /// </summary>
        public void Break()
        {
            // Recorded before the event is set.
            this.m_blBreakDetected = true;
            // Throws NullReferenceException if Init has not run, since m_ma is created there. Once
            // set, the event stays set for every later wait on it.
            this.m_ma.Set();

            bool brebootResult = this.TRtrAgentSettings.TRtrAgentRequest_Reboot();
        }

        /// <summary>
        /// Check Router Password
        /// </summary>
        /// <param name="mac">MAC address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckRouterPWD(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false both when the flag is taken and when the password check fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::CheckRouterPWD() ID {Refer} MAC {mac.ToString()}");

            // Password checking takes the shared busy flag, not the per-MAC enter and release, so
            // it is rejected while a detection or another flag-guarded call is running on this
            // agent.
            if (this.TryEnterProtectedParallelAccess())
            {
                try
                {
                    // mac is passed on without the TRtrAgentIsValidMac check that the per-MAC
                    // methods make.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentCheckPassword(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // Cleared in finally, so an exception in the password check does not leave the
                    // agent busy.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                // Rejected at once; the caller must retry later itself.
                Ouput.WriteLine($"TRtrAgent::CheckRouterPWD() BUSY");
            }

            return bResult;
        }

        /// <summary>
        /// Force Termination
        /// </summary>
        /// <param name="mac">MAC address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ForceTermiation(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false when busy or when termination fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::ForceTermiation() ID {Refer} MAC {mac.ToString()}");

            // Flag-guarded like detection, so termination cannot overlap a detection on this
            // agent.
            if (this.TryEnterProtectedParallelAccess())
            {
                try
                {
                    // MAC and gateway IP are passed through unchecked.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_ForceTermination(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // Released even when termination throws.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::ForceTermiation() BUSY");
            }

            return bResult;
        }

        /// <summary>
        /// Request Connection
        /// </summary>
        /// <param name="mac">MAC address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RequestConnection(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false when busy or when the request fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::RequestConnection() ID {Refer} MAC {mac.ToString()}");

            // Same atomic check-and-set as the other flag-guarded methods.
            if (this.TryEnterProtectedParallelAccess())
            {
                try
                {
                    // Runs with the flag held.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_RequestConnection(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // Cleared in finally.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                // Unlike the other BUSY traces, this one also logs the MAC.
                Ouput.WriteLine($"TRtrAgent::RequestConnection() BUSY for MAC {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Request Reboot
        /// </summary>
        /// <param name="mac">MAC address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RequestReboot(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false when busy or when the reboot request fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::RequestReboot() ID {Refer} MAC {mac.ToString()}");

            // Shares the flag with detection and the other flag-guarded calls.
            if (this.TryEnterProtectedParallelAccess())
            {
                try
                {
                    // Parameters are forwarded as received.
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_RequestReboot(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // Cleared in finally, so a throwing reboot request still frees the flag.
                    this.TRtrAgentSettings.m_blProtectedParallelAccess = false;
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::RequestReboot() BUSY");
            }

            return bResult;
        }

        /// <summary>
        /// Wlan get channel
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetWLANChannelInfo(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false for a rejected MAC or a failed channel read.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetWLANChannelInfo() ID {Refer} MAC {mac.ToString()}");

            // Per-MAC path, so it does not consult the busy flag in this class.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Held only for the channel info call.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_WLANGetChannelInfo(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetWLANChannelInfo() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Get WAN common total bytes
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetWANCommonTotalBytes(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false for a rejected MAC or a failed byte-count read.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetWANCommonTotalBytes() ID {Refer} MAC {mac.ToString()}");

            // MAC check before any access to the router.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Paired with the release in finally.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_WANCommonTotalBytes(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetWANCommonTotalBytes() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        /// Get easy support state
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetEasySupportState(MacAddress mac, string strGatewayIP, int Refer)
        {
            // false when the MAC is rejected or the read fails.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetEasySupportState() ID {Refer} MAC {mac.ToString()}");

            // Same guard as the other getters.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Held for the single state read.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_EasySupportStateGet(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetEasySupportState() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }


        /// <summary>
        /// Get host entries
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetHostEntries(MacAddress mac, string strGatewayIP, int Refer)
        {
            // Returns the call's bool only; this method hands back no entries itself.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::GetHostEntries() ID {Refer} MAC {mac.ToString()}");

            // Invalid MAC: log and return false.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Held only while TRtrAgentDo_HostEntriesGet runs.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_HostEntriesGet(mac, strGatewayIP, Refer);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::GetHostEntries() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Set Easy Support state
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="strGatewayIP">Gate way IP</param>
        /// <param name="Refer">channel</param>
        /// <param name="pSetEasySupportState">TSetEasySupportState</param>
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoSetEasySupportState(MacAddress mac, string strGatewayIP, int Refer, TSetEasySupportState pSetEasySupportState)
        {
            // false covers a rejected MAC and a failed state change alike.
            bool bResult = false;
            Ouput.WriteLine($"TRtrAgent::DoSetEasySupportState() ID {Refer} MAC {mac.ToString()}");

            // pSetEasySupportState is forwarded without a null check here.
            if (this.TRtrAgentSettings.TRtrAgentIsValidMac(mac))
            {
                // Entered before the try so that a failed enter is not followed by a release.
                this.TRtrAgentSettings.TRtrAgentProtectedAccessCS(mac);

                try
                {
                    // call program code
                    bool bHorst = this.TRtrAgentSettings.TRtrAgentDo_EasySupportStateSet(mac, strGatewayIP, Refer, pSetEasySupportState);

                    // evaluate result
                    bResult = bHorst;
                }
                finally
                {
                    // release semaphore
                    this.TRtrAgentSettings.TRtrAgentReleaseProtectedAccessCS(mac);
                }
            }
            else
            {
                Ouput.WriteLine($"TRtrAgent::DoSetEasySupportState() no valid Mac: {mac.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// Checks and sets the shared busy flag in one step.
        /// </summary>
        private bool TryEnterProtectedParallelAccess()
        {
            // The lock makes the read and the write of the flag one step. Without it, two threads
            // could both read false, both set true, and both operations would run at once.
            lock (this.m_parallelAccessLock)
            {
                // Flag already held: reject rather than wait.
                if (this.TRtrAgentSettings.m_blProtectedParallelAccess)
                {
                    // Returning from inside the lock statement still releases the lock.
                    return false;
                }

                // Set while the lock is held. The caller must clear it in a finally, as every
                // caller in this class does.
                this.TRtrAgentSettings.m_blProtectedParallelAccess = true;
                return true;
            }
        }

        #endregion

        #region Disposing / Finalization

        /// <summary>
        /// Cleans up any resources being used.
        /// There is nothing to release; the base finalization has no work to do.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // Forwards with true, the convention for an explicit Dispose as opposed to a finalizer
            // call.
            this.Dispose(true);
            // Tells the runtime not to run a finalizer for this object.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
