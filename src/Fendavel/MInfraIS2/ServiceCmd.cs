/*
 * Turns service commands into calls on an IClientInfo: ClientCommandWrapper holds that target and
 * a client Guid, and each public method forwards one ServiceCmd value with up to two string
 * parameters. Typed parameters are flattened into those strings here, and TryParse_ScanningMode
 * and the AdapterActionModeParams string constructor read them back, so each encoder and its
 * decoder must keep the same format. EnumWrapper<T> carries an enum through data contract
 * serialization as a nullable 64-bit integer.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Fendavel.MInfraIS2
{
    // commands are passed to the currently running service instance

    sealed public class ClientCommandWrapper
    {
        /// <summary>
        /// Target of every command; it stays null until a two-argument constructor, Init or InitIF
        /// sets it, and any command method called before that throws NullReferenceException.
        /// </summary>
        private IClientInfo _ClientInfo;
        /// <summary>
        /// Passed unchanged as the first argument of every Command call.
        /// </summary>
        private Guid _ClientGuid;

        /// <summary>
        /// Leaves both fields unset, so Init, or InitIF together with InittID, must run before any
        /// command.
        /// </summary>
        public ClientCommandWrapper()
        {
        }

        public ClientCommandWrapper(IClientInfo inf, Guid id)
        {
            _ClientInfo = inf;
            _ClientGuid = id;
        }

        public void Init(IClientInfo inf, Guid id)
        {
            _ClientInfo = inf;
            _ClientGuid = id;
        }

        public void InitIF(IClientInfo inf)
        {
            _ClientInfo = inf;
        }

        public void InittID(Guid id)
        {
            _ClientGuid = id;
        }

        public void RasRefresh()
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRasRefresh, null, null);
        }
        
        public void RasRefresh(string wait4EntryName)
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRasRefresh, wait4EntryName, null);
        }

        public void WLanRefresh(Guid adapterGuid)
        {
            // The adapter Guid is sent in its default hyphenated text form, so the receiver must
            // parse it back from a string.
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceWLanRefresh, adapterGuid.ToString(), null);
        }

        public void WLanRefresh(Guid adapterGuid, string wait4WlanProfile)
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceWLanRefresh, adapterGuid.ToString(), wait4WlanProfile);
        }

        public void ComputerExtendedShareListRefresh()
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceComputerExtendedShareListRefresh, null, null);
        }

        public void ComputerExtendedDrivesListRefresh()
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceComputerExtendedDrivesListRefresh, null, null);
        }

        public void AdapterActionMode(string adapterDeviceID, AdapterActionModeParams actionModeParams)
        {
              // Sends the params as "Action:MaxIPMacScans", for example "ScanAll:1", which the
              // AdapterActionModeParams string constructor reads back; a null actionModeParams
              // throws before anything is sent.
              _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceAdapterActionMode, adapterDeviceID, actionModeParams.ToString());
        }

        public void RouterAcquireExtData(string adapterDeviceID)
        { 
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRouterAcquireExtData, adapterDeviceID, null);
        }

        public void RouterAcquireDeviceInfoData(string adapterDeviceID)
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRouterAcquireDeviceInfoData, adapterDeviceID, null);
        }

        public void RouterAcquireHostList(string adapterDeviceID)
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRouterAcquireHostList, adapterDeviceID, null);
        }

        public void RouterAcquireEasySupportState(string adapterDeviceID)
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceRouterAcquireEasySupportState, adapterDeviceID, null);
        }

        public void SetRouterTransferRateScanning(string adapterDeviceID, bool On)
        {
            // On sends the enum member name Requested and off sends Stopping, as text in the
            // second parameter.
            _ClientInfo.Command(
                _ClientGuid, 
                ServiceCmd.SetRouterTransferRateScanning, 
                adapterDeviceID, 
                On ? RouterDeviceExtended.TransferRateScanStates.Requested.ToString() 
                    : RouterDeviceExtended.TransferRateScanStates.Stopping.ToString());
        }

        public void UPnPRefresh()
        {
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceUPnPRefresh, null, null);
        }

        public void ScanningMode(ServiceScanModeParams scanMode, bool TriggerScanNow)
        {
            // TriggerScanNow goes as "True" or "False"; TryParse_ScanningMode is the matching
            // decoder.
            _ClientInfo.Command(_ClientGuid, ServiceCmd.ForceScanningMode, Convert.ToString(scanMode), Convert.ToString(TriggerScanNow));
        }

        public static bool TryParse_ScanningMode(string Param1, string Param2, out ServiceScanModeParams scanMode, out bool TriggerScanNow)
        {
            // Any exception from either conversion lands in the catch, so callers see only the
            // bool. Convert.ToBoolean accepts True or False in any case and turns null into false,
            // so a missing Param2 alone does not fail.
            try
            {
                scanMode = ServiceScanModeParams.Parse(Param1);
                TriggerScanNow = Convert.ToBoolean(Param2);
               return true;
            }
            catch (Exception)
            {
                // Out parameters must be assigned on every path, so failure yields a fresh default
                // mode and false.
                scanMode = new ServiceScanModeParams();
                TriggerScanNow = false;
            }

            return false;
        }
    }


    // Create our own generic enum wrapper that supports serialization of values.
    [Serializable, DataContract]
    public struct EnumWrapper<T> where T : struct, IConvertible
    {
        /// <summary>
        /// The enum check runs only here; default(EnumWrapper&lt;T&gt;) and deserialization bypass
        /// it.
        /// </summary>
        public EnumWrapper(T value) : this() 
        {
            if(!typeof(T).IsEnum) 
                throw new ArgumentException("Enum required.");

            Value = value; 
        }
       
        /// <summary>
        /// Not a data member; only IntValue is written, so Value must be rebuilt after
        /// deserialization.
        /// </summary>
        public T Value { get; set; }

        [DataMember]
        internal long? IntValue { get; set; }

        public static implicit operator EnumWrapper<T>(T value)       
        {
            return new EnumWrapper<T>(value); 
        }
       
        public static implicit operator T(EnumWrapper<T> value) 
        {
            return value.Value; 
        }

        [OnSerializing]
        internal void OnSerializing(StreamingContext ctx) 
        {
            // Copies the enum into IntValue just before writing; Convert.ToInt64 throws
            // OverflowException for a ulong-based enum above long.MaxValue.
            IntValue = Convert.ToInt64(Value);
        }

        [OnDeserialized]
        internal void OnDeserialized(StreamingContext ctx) 
        {
            // Starting from default(T) means a missing or rejected IntValue leaves the zero value.
            Value = default(T);
            Type underlyingType = Enum.GetUnderlyingType(typeof(T));
            if (this.IntValue.HasValue)
            {
                // Narrows the long to the enum's underlying type; for a byte-based enum, 300
                // throws OverflowException.
                object convertedValue = Convert.ChangeType(this.IntValue.Value, underlyingType);

                // A number with no named member is dropped unless T has [Flags]: IntValue 5 on a
                // non-flags enum with members 0, 1 and 2 leaves Value at default, while a flags
                // enum keeps 5 as a combination.
                if (!Enum.IsDefined(typeof(T), convertedValue)
                   && (typeof(T).GetCustomAttributes(typeof(FlagsAttribute), false).Length == 0))
                   return;

                Value = (T)convertedValue;
            } 
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    // support classes
    [DataContract]
    sealed public class AdapterActionModeParams
    {
        ActionMode _Action;
        int _MaxIPMacScans;

        public AdapterActionModeParams()
        {
            this.Action = ActionMode.ScanAll;
            this.MaxIPMacScans = 1;
        }

        public AdapterActionModeParams(string Param)
        {
            string[] aSep1 = new string[]{":"};
            // Splits at the first colon only: "ScanAll:3" gives ScanAll and 3. No colon throws
            // IndexOutOfRangeException at aParam[1], an unknown name throws ArgumentException, and
            // a null Param throws NullReferenceException.
            string[] aParam = Param.Split(aSep1, 2, StringSplitOptions.None);
            this.Action = (ActionMode)Enum.Parse(typeof(ActionMode), aParam[0]);
            // Extra colons stay in the second part, so "ScanAll:3:4" throws FormatException here.
            this.MaxIPMacScans = Convert.ToInt32(aParam[1]);
        }

        [DataMember(Order=1)]
        public ActionMode Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        
        [DataMember(Order=2)]
        public int MaxIPMacScans
        {
            get { return _MaxIPMacScans; }
            set { _MaxIPMacScans = value; }
        }

        public override string ToString()
        {
            var rv = new StringBuilder();
            // Must match the string constructor: action name, colon, then the count.
            rv.Append(Action.ToString()); rv.Append(":"); rv.Append(MaxIPMacScans.ToString());
            return rv.ToString();
        }
    }
}
