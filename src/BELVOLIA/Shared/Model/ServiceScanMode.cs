using Fendavel.MInfraIS2;

using MCommon;

using ObmeRia.Model;

namespace BELVOLIA.Shared.Model
{
    /// <summary>
    /// The service's scan intensity as the user set it: one instance for the program, handing the configured
    /// mode on to the service (low/medium on demand, high continuous) and asking it for a scan.
    /// </summary>
    public class ServiceScanMode : IServiceScanMode
    {
        private static ServiceScanMode _instance;
        private static readonly object _instanceLock = new object();

        private readonly IConfiguration _configuration;
        private readonly IClientInfoMainForceScanMode _client;
        private ScanMode _scanMode;

        private ServiceScanMode(IConfiguration configuration, IClientInfoMainForceScanMode client)
        {
            this._configuration = configuration;
            this._client = client;
            this._scanMode = configuration.ServiceScanMode;
        }

        public static ServiceScanMode GetInstance(IConfiguration configuration, IClientInfoMainForceScanMode client)
        {
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new ServiceScanMode(configuration, client);
                }
                return _instance;
            }
        }

        public void SetScanMode(ScanMode scanMode)
        {
            this._scanMode = scanMode;
            this._client.ForceScanningMode(ToParams(scanMode), false);
        }

        public void SetScanModeFromConfiguration()
        {
            this.SetScanMode(this._configuration.ServiceScanMode);
        }

        public void TriggerScan()
        {
            this._client.ForceScanningMode(ToParams(this._scanMode), true);
        }

        public ScanMode GetScanMode()
        {
            return this._scanMode;
        }

        private static ServiceScanModeParams ToParams(ScanMode scanMode)
        {
            ServiceScanModeParams ret = new ServiceScanModeParams();
            switch (scanMode)
            {
                case ScanMode.low:
                    ret.ScanMode = ScanningModus.IPMacOnDemandLow;
                    break;
                case ScanMode.high:
                    ret.ScanMode = ScanningModus.IPMacContinuous;
                    break;
                default:
                    ret.ScanMode = ScanningModus.IPMacOnDemandMiddle;
                    break;
            }
            return ret;
        }
    }
}
