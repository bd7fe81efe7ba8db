namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// State of a mobile broadband connection (IMbnConnection.GetConnectionState) and the profile it uses.
    /// </summary>
    public class ConnectionStateInfo
    {
        public MbnConnectionState ActivationState;
        public string ProfileName;
    }
}
