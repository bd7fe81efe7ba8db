namespace Fendavel.RtrAgent
{
    /// <summary>
    /// The job a worker thread of RtrManagment runs (lThreadFunc).
    /// </summary>
    enum ThreadAction
    {
        StartDetection,
        StartDetectionEx,
        StartGetRtrState,
        StartWLANGetInfo,
        DOWLANSetConfig,
        DOGetWLANConfig,
        DOGetVoIPWANGetData,
        DOGetExistingTelefonNumbers,
        DOGetDeviceInfoGetInfo,
        SetWLANChannel,
        DOCheckroutorPWD,
        DoForceTermiation,
        DoRequestConnection,
        DoRequestReboot,
        GetWLANChannelInfo,
        GetWANCommonGetTotalBytes,
        GetEnableEasySupportState,
        GetHostEntries,
        StartSetEasySupportState,
    }
}
