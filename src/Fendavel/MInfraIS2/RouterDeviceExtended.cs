namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Router data beyond the TR-064 object: the states of the router transfer-rate scanning that
    /// a client requests with ServiceCmd.SetRouterTransferRateScanning (sent as the state name).
    /// </summary>
    public static class RouterDeviceExtended
    {
        public enum TransferRateScanStates
        {
            Requested,
            Stopping
        }
    }
}
