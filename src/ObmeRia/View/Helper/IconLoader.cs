/*
 * Loads a System.Drawing.Icon from a WPF pack URI resource and turns every failure into null.
 */
using System;

namespace ObmeRia.View.Helper
{
    public class IconLoader
    {
        /// <summary>
        /// Returns null for a null URI and for any exception, such as a malformed URI, a missing
        /// resource (GetResourceStream returns null, so .Stream throws) or data that is not an
        /// icon.
        /// </summary>
        public static System.Drawing.Icon GetIconFromResource(string packUri)
        {
            if(packUri == null)
            {
                return null;
            }

            System.Drawing.Icon ret = null;
            System.IO.Stream iconStream = null;
            try
            {
                iconStream = System.Windows.Application.GetResourceStream(new Uri(packUri)).Stream;
                ret = new System.Drawing.Icon(iconStream);

            }
            catch (Exception) 
            { }
            finally
            {
                // Runs in both the success and the failure path, so the resource stream is closed
                // whichever way the load ends.
                if (iconStream != null)
                {
                    iconStream.Close();
                    iconStream.Dispose();
                }
            }
            return ret;
        }
    }
}
