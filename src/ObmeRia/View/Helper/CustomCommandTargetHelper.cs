/*
 * Decides whether a context menu built from CustomCommandTarget items has any entry worth showing.
 */
using System.Collections.Generic;

namespace ObmeRia.View.Helper
{
    public static class CustomCommandTargetHelper
    {
        /// <summary>
        /// Returns false for a null or empty collection; otherwise it returns true as soon as one
        /// item is Visible and not static, and stops scanning there.
        /// </summary>
        public static bool IsMinimumOneItemForContextMenuVisible(IEnumerable<CustomCommandTarget> collection)
        {
            bool retVal = false;

            if (collection == null)
            {
                return retVal;
            }

            foreach (CustomCommandTarget item in collection)
            {
                if (item.Visibility.Value == System.Windows.Visibility.Visible && !item.IsStaticElement.Value)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
    }
}
