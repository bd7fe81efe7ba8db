namespace BELVOLIA.Strings
{
    /// <summary>
    /// Texts of the left menu (the resource table that held them is missing): the entry names and the
    /// title shown for a page that no entry lists.
    /// </summary>
    public static class Strings
    {
        public const string status = "Status";
        public const string meinSpeedport = "Mein Speedport";
        public const string meinFritzBox = "Meine FRITZ!Box";
        public const string networkOverview = "Netzwerk";
        public const string security = "Sicherheit";
        public const string einstellungen = "Einstellungen";
        public const string feedBack = "Feedback";
        public const string info = "Info";
        public const string beenden = "Beenden";
        public const string NotParameterizedType = "";
    }
}
