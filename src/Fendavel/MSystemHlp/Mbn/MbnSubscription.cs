namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Subscriber of the SIM (IMbnSubscriberInformation).
    /// </summary>
    public class MbnSubscription
    {
        public string SubscriberID;
        public string SimIccID;
        public string[] TelephoneNumbers;
    }
}
