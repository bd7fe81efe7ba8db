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
        // the network overview page's explorer dialog and media player texts: their table is missing too; like the
        // decoders of 053 they decode nothing, each reads "#" + its name
        public static readonly string DlgExploreFolder_DlgTitle = R.S("DlgExploreFolder_DlgTitle");
        public static readonly string DlgExploreFolder_TextOpen = R.S("DlgExploreFolder_TextOpen");
        public static readonly string Main_DlgNoWMPIntall_Title = R.S("Main_DlgNoWMPIntall_Title");
        public static readonly string Main_DlgNoWMPIntall_Text = R.S("Main_DlgNoWMPIntall_Text");
    }
}
