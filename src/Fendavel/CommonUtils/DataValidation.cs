/*
 * Holds two static checks. One is an e-mail test that accepts text only when a single regex match
 * covers the whole string. The other reports a negative number through a debug handler and returns
 * a substitute in its place.
 */
using System.Text.RegularExpressions;

namespace Fendavel.CommonUtils
{
    public class DataValidation
    {
        public static bool IsValidEMailAddress(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            string strRegex = @"\w+([-.]\w+)*@\w[-\w]*([.][-\w]+)*\.[\w]+";
            Regex re = new Regex(strRegex);
            foreach (Match m in re.Matches(text))
            {
                if (text.Length == m.Length) //make sure the length are the same, it is not a substring
                {
                    if (text.Equals(m.ToString())) //make sure they are the same
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static long CheckOnPositive(long value, string varName, DebugOutHandler handler)
        {
            // The substitute is 0, so -5 is reported and becomes 0.
            return CheckOnPositive(value, varName, handler, 0);
        }

        public static long CheckOnPositive(long value, string varName, DebugOutHandler handler, long substitute)
        {
            if (value < 0)
            {
                handler("!!! Negative Value were non was expected !!! {0}: {1}", varName, value);
                return substitute;
            }

            return value;
        }
    }
}
