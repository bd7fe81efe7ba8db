namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    /// <summary>
    /// Lets a settings card start and stop observing bandwidth without knowing the adaptor behind
    /// it.
    /// </summary>
    interface IBandWidthTransferer
    {
        void StartBandwidthOberservation();
        void StopBandwidthOberservation();
    }
}
