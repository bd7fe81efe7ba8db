using System;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The connection time of the router (seconds) as "d Tag(e), hh:mm:ss".
    /// </summary>
    public static class ConverterTR64RouterUptime2String
    {
        public static string TR64RouterUptime2String(long seconds)
        {
            if (seconds < 0)
                return string.Empty;
            TimeSpan up = TimeSpan.FromSeconds(seconds);
            string time = string.Format("{0:00}:{1:00}:{2:00}", up.Hours, up.Minutes, up.Seconds);
            if (up.Days == 0)
                return time;
            return string.Format("{0} {1}, {2}", up.Days, up.Days == 1 ? "Tag" : "Tage", time);
        }
    }
}
