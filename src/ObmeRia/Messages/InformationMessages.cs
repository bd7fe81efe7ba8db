namespace ObmeRia.Messages
{
    /// <summary>
    /// Texts of the progress window while a connection is made or ended.
    /// </summary>
    public static class InformationMessages
    {
        public const string Connect = "Die Verbindung wird hergestellt ...";
        public const string Disconnect = "Die Verbindung wird getrennt ...";
    }
}
