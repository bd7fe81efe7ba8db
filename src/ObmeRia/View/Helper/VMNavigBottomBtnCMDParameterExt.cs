/*
 * Lets XAML markup build a VMNavigBottomBtnCMDParameter: each ProvideValue call returns a new
 * instance carrying this extension's BtnID, which may be null.
 */
using System;
using System.Windows.Markup;

namespace ObmeRia.View.Helper
{
    public class VMNavigBottomBtnCMDParameterExt : MarkupExtension
    {
        public NavigBottomBtnID? BtnID { get; set; }

        public VMNavigBottomBtnCMDParameterExt() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new VMNavigBottomBtnCMDParameter() { BtnID = this.BtnID };
        }
    }
}
