/*
 * Maps a bool? to a plain bool for enabled-style bindings, and the parameter "reverse" swaps the
 * mapping. For example, true with "reverse" returns false.
 */
using System;
using System.Windows.Data;

namespace ObmeRia.View.ValueConverter
{
    public class ConverterNullableBool2Enabled : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the exact, case-sensitive string "reverse" swaps the mapping. A non-string
            // parameter becomes null and keeps the normal mapping.
            string customPara = parameter as String;

            bool boolMappedTrue = true;
            bool boolMappedFalse = false;

            // Mapping wird von optional 'reverse' beeinflußt
            if ((customPara != null) && customPara.Equals("reverse"))
            {
                boolMappedTrue = false;
                boolMappedFalse = true;
            }

            // A null value fails this type test, because a boxed empty bool? is null. Null and
            // non-bool values therefore both return null at the end of the method.
            if (value is Nullable<bool>)
            {
                Nullable<bool> converterNullableBoolValue = (bool?)value;

                if (converterNullableBoolValue == true)
                {
                    return boolMappedTrue;
                }

                if (converterNullableBoolValue == false)
                {
                    return boolMappedFalse;
                }

                return null;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
