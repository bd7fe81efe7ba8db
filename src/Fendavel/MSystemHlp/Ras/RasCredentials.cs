namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// User name and password of a phone-book entry (RASCREDENTIALS).
    /// </summary>
    public class RasCredentials
    {
        public string szUserName;
        public string szPassword;
    }
}
