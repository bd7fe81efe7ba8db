/*
 * Defines the routed command VMNavigBottomBtnCMD, owned by NavigBottomBtnCMDs, and the parameter
 * object that carries which NavigBottomBtnID it refers to.
 */
using System;
using System.Windows.Input;

namespace ObmeRia.View.Helper
{
    public class NavigBottomBtnCMDs
    {
        public static readonly RoutedCommand VMNavigBottomBtnCMD = new RoutedCommand("VMNavigBottomBtnCMD", typeof(NavigBottomBtnCMDs));
    }
    public class VMNavigBottomBtnCMDParameter : IComparable
    {
        public NavigBottomBtnID? BtnID { get; set; }
        public override string ToString() { return "BtnID:" + this.BtnID; }
        #region IComparable Members

        /// <summary>
        /// Returns 0 when both BtnID values match, with two nulls counting as a match, and 1
        /// otherwise. It never returns -1, so it tests equality rather than order.
        /// </summary>
        public int CompareTo(Object obj)
        {
            var objAsPart = obj as VMNavigBottomBtnCMDParameter;
            int result = 0;
            if (this.BtnID != objAsPart.BtnID) { return 1; }
            return result;
        }
        #endregion
    }
}
