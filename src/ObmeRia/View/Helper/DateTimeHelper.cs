/*
 * Formats the time elapsed from a past moment until now as a short text, used for
 * connection-duration captions.
 */
using System;

namespace ObmeRia.View.Helper
{
    public class DateTimeHelper
    {
        /// <summary>
        /// Returns null for a null or future moment. The format is "hh:mm:ss", prefixed with "d Tg
        /// " only when at least one whole day has passed; for example, 26 h 5 min 7 s gives "1 Tg
        /// 02:05:07".
        /// </summary>
        public static String GetDatespanToNowAsString(DateTime? dt)
        {
            String ret = null;
            if (dt.HasValue)
            {
                DateTime nmDateTime = dt.Value;
                // Raw Ticks are compared regardless of DateTimeKind, so a dt in UTC would be
                // measured against local time as if it were local.
                long now = System.DateTime.Now.Ticks;
                long nmDT = nmDateTime.Ticks;
                if (now >= nmDT)
                {
                    long diff = now - nmDT;
                    System.TimeSpan dur = new System.TimeSpan(diff);
                    String addString;
                    String nmDurationString = String.Empty;
                    if (dur.Days > 0)
                    {
                        addString = dur.Days.ToString();
                        nmDurationString = addString + " Tg ";
                    }
                    addString = dur.Hours.ToString();
                    nmDurationString = nmDurationString + addString.PadLeft(2, '0') + ":";
                    addString = dur.Minutes.ToString();
                    nmDurationString = nmDurationString + addString.PadLeft(2, '0') + ":";
                    addString = dur.Seconds.ToString();
                    nmDurationString = nmDurationString + addString.PadLeft(2, '0');
                    ret = nmDurationString;
                }
            }

            return ret;
        }
    }
}
