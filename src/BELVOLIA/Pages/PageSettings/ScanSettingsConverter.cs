/*
 * Turns a ScanMode into a double and back by its numeric value, throwing ArgumentException unless
 * the value's runtime type is exactly the expected one.
 */
using System;
using ObmeRia.Model;

namespace BELVOLIA.Pages.PageSettings
{
    static class ScanSettingsConverter
    {
        public static double Convert(object value)
        {

            if (value.GetType() != typeof(ScanMode))
                throw new ArgumentException(String.Format(A.R.B(62283), value.GetType().Name));
            return (int)value;
        }

        public static ScanMode ConvertBack(object value)
        {
            if (value.GetType() != typeof(double))
                throw new ArgumentException(String.Format(A.R.B(62283), value.GetType().Name));
            // Convert.ToInt32 rounds to nearest with ties to even, so 2.5 becomes 2 and 3.5
            // becomes 4; the cast does not check that the result is a defined ScanMode.
            return (ScanMode)System.Convert.ToInt32(value);
        }
    }
}
