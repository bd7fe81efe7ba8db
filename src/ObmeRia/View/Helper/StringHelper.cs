namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Text helpers of the views.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// The text on one line: each line break (CR LF, LF or CR) becomes a space. Null stays null.
        /// </summary>
        public static string CoerceText(string text)
        {
            if (text == null)
                return null;
            return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
