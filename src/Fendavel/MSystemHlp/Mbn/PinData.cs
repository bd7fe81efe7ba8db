namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// A PIN of a mobile broadband device (of MBN_PIN_INFO and IMbnPin).
    /// </summary>
    public class PinData : System.IComparable
    {
        public MbnPinType pinType;
        public uint attemptsRemaining;

        /// <summary>
        /// Orders by PIN type, then by attempts left; 0 when both are the same (CMIOB_MBDevice merge).
        /// </summary>
        public int CompareTo(object obj)
        {
            PinData other = obj as PinData;
            if (other == null)
                return 1;
            int c = pinType.CompareTo(other.pinType);
            return c != 0 ? c : attemptsRemaining.CompareTo(other.attemptsRemaining);
        }
    }
}
