/*
 * Joins a sequence into one string by writing each item followed by the separator, so the result
 * ends with it: items 1 and 2 with "," give "1,2,". A null list or separator throws.
 */
using System.Collections.Generic;
using System.Text;
using Fendavel.CommonUtils;

namespace Common
{
    public static class FormatHelper
    {
        public static string EnumerableToString<TData>(IEnumerable<TData> list, string seperator)
        {
            ParameterTester.TestObjectArgumentsOnNull(list, seperator);

            StringBuilder sb = new StringBuilder();
            foreach (TData data in list)
            {
                sb.AppendFormat("{0}{1}", data, seperator);
            }
            return sb.ToString();
        }
    }
}
