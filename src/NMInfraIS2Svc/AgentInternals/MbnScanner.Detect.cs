namespace AgentInternals
{
    using System;
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Mbn;
    using Fendavel.MSystemHlp.OS;
    using MInfraIS2Agents.Mbn.Scan;

    /// <summary>
    /// The scan half of MbnScanner: finds the mobile broadband interfaces (WWAN adapters that the
    /// Mobile Broadband API knows), reads their ready and connection state, follows their connection
    /// events and reports each interface to the scan context. Rescans follow the thresholds table (ms): at
    /// once, then ever longer while nothing changes; a change or a forced refresh starts it over.
    /// </summary>
    sealed partial class MbnScanner
    {
        /// <summary>
        /// First stage: the API must be there; opens it and makes the interface table.
        /// </summary>
        private SystemErrorCodes InitScan()
        {
            if (MbnApiHelper.MbnIsApiAvailable() != MbnOperationResult.MBN_SUCCESS)
            {
                DebugOut("Mobile Broadband API not available");
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            }

            MbnApiHelper.Open();
            lock (syncLock)
            {
                interfacesById = new Dictionary<string, MbnInterfaceData>(StringComparer.OrdinalIgnoreCase);
            }
            return SystemErrorCodes.ErrorSuccess;
        }

        /// <summary>
        /// Whether the scan goes on: the last step succeeded and no abort was asked for.
        /// </summary>
        private bool CanContinue(ref SystemErrorCodes result, string step)
        {
            if (result != SystemErrorCodes.ErrorSuccess)
            {
                DebugOut(step + " failed: " + result);
                return false;
            }
            return !PeekAbortMessage();
        }

        /// <summary>
        /// Second stage: scans until an abort arrives.
        /// </summary>
        private SystemErrorCodes RunScan()
        {
            int step = 0;
            while (true)
            {
                bool changed = ScanInterfaces();
                step = changed ? 1 : Math.Min(step + 1, thresholds.Length - 1);

                ScannerMsg msg = WaitForMessage(thresholds[step], null);
                if (ScannerMsg.Abort == msg)
                {
                    return SystemErrorCodes.ErrorSuccess;
                }
                if (ScannerMsg.ForceRefresh == msg)
                {
                    step = 0;
                }
            }
        }

        /// <summary>
        /// Reads all WWAN interfaces once; true when one appeared, went or changed its ready state.
        /// </summary>
        private bool ScanInterfaces()
        {
            List<string> found = new List<string>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Wwanpp
                    || nic.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
                {
                    if (MbnApiHelper.IsThisInterfaceSupported(nic.Id))
                    {
                        found.Add(nic.Id);
                    }
                }
            }

            bool changed = false;
            List<MbnInterfaceData> gone = new List<MbnInterfaceData>();
            lock (syncLock)
            {
                foreach (MbnInterfaceData known in interfacesById.Values)
                {
                    if (!found.Contains(known.InterfaceID))
                    {
                        gone.Add(known);
                    }
                }
                foreach (MbnInterfaceData known in gone)
                {
                    interfacesById.Remove(known.InterfaceID);
                    MbnApiHelper.UnsubscribeToConnectionEvents(known.InterfaceID);
                    changed = true;
                }
            }
            foreach (MbnInterfaceData known in gone)
            {
                signals.NotifyMessage("Interface removed: " + known.InterfaceID);
            }

            foreach (string id in found)
            {
                changed |= RefreshInterface(id);
            }
            return changed;
        }

        /// <summary>
        /// Reads one interface and reports it when it is new or its ready or connection state changed.
        /// </summary>
        private bool RefreshInterface(string interfaceId)
        {
            MbnReadyState readyState;
            HRESULT hr = MbnApiHelper.GetReadyState(interfaceId, out readyState);
            if (hr != HRESULT.S_OK)
            {
                DebugOut("GetReadyState failed for " + interfaceId + ": " + hr);
                return false;
            }
            ConnectionStateInfo connectionState;
            MbnApiHelper.GetConnectionState(interfaceId, out connectionState);

            MbnInterfaceData data;
            bool isNew;
            lock (syncLock)
            {
                if (null == interfacesById)
                {
                    return false;
                }
                isNew = !interfacesById.TryGetValue(interfaceId, out data);
                if (isNew)
                {
                    data = new MbnInterfaceData(interfaceId);
                    interfacesById.Add(interfaceId, data);
                }
                else if (data.ReadyState == readyState && SameState(data.ConnectionStateInfo, connectionState))
                {
                    return false;
                }
                data.ReadyState = readyState;
                data.ConnectionStateInfo = connectionState;
            }

            if (isNew)
            {
                MbnApiHelper.SubscribeToConnectionEvents(interfaceId, this);
            }
            signals.NotifyInterfaceChanged(data);
            return true;
        }

        private static bool SameState(ConnectionStateInfo a, ConnectionStateInfo b)
        {
            return (a == null) ? (b == null) : (b != null && a.ActivationState == b.ActivationState && a.ProfileName == b.ProfileName);
        }

        /// <summary>
        /// Cleanup after the scan: stops following the connection events.
        /// </summary>
        private void ExitScan()
        {
            lock (syncLock)
            {
                if (null != interfacesById)
                {
                    foreach (string id in interfacesById.Keys)
                    {
                        MbnApiHelper.UnsubscribeToConnectionEvents(id);
                    }
                    interfacesById.Clear();
                }
            }
        }

        private void DebugOut(Exception ex, string message)
        {
            DebugOut("ERROR: " + message + ": " + Environment.NewLine + ex);
        }

        private void DebugOut(string message)
        {
            OutputHelper.WriteLine("MbnScanner: " + message);
        }

        private bool IsKnown(string interfaceId)
        {
            lock (syncLock)
            {
                return null != interfacesById && interfacesById.ContainsKey(interfaceId);
            }
        }

        void IConnectionEventSink.OnConnectComplete(string InterfaceId, uint requestID, HRESULT status)
        {
            if (null != signals)
            {
                signals.NotifyMessage("Connect complete: " + InterfaceId + " request " + requestID + " status " + status);
            }
            RefreshConnection(InterfaceId);
        }

        void IConnectionEventSink.OnDisconnectComplete(string InterfaceId, uint requestID, HRESULT status)
        {
            if (null != signals)
            {
                signals.NotifyMessage("Disconnect complete: " + InterfaceId + " request " + requestID + " status " + status);
            }
            RefreshConnection(InterfaceId);
        }

        void IConnectionEventSink.OnVoiceCallStateChange(string InterfaceId)
        {
            DebugOut("Voice call state changed: " + InterfaceId);
        }

        void IConnectionEventSink.OnConnectStateChange(string InterfaceId)
        {
            RefreshConnection(InterfaceId);
        }

        /// <summary>
        /// A connection event of a known interface: its data is reported anew.
        /// </summary>
        private void RefreshConnection(string interfaceId)
        {
            if (null == signals || !IsKnown(interfaceId))
            {
                return;
            }
            MbnInterfaceData data;
            lock (syncLock)
            {
                data = interfacesById[interfaceId];
            }
            MbnReadyState readyState;
            if (MbnApiHelper.GetReadyState(interfaceId, out readyState) == HRESULT.S_OK)
            {
                data.ReadyState = readyState;
            }
            ConnectionStateInfo connectionState;
            if (MbnApiHelper.GetConnectionState(interfaceId, out connectionState) == HRESULT.S_OK)
            {
                data.ConnectionStateInfo = connectionState;
            }
            signals.NotifyInterfaceChanged(data);
        }
    }
}
