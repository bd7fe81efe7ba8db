/*
 * Lets XAML turn a page ID enum value into its integer form; an unset PageID yields null instead
 * of an integer.
 */
using ObmeRia.MView.Helper;
using System;
using System.Windows.Markup;
using System.Xml.Serialization;


namespace WizOM2b_ConnectionNS.Shared.View.Helper
{
    public class WizOM2b_ConnectionPageEnumExt : MarkupExtension
    {
        public PageIDWizOM2b_Connection? PageID { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return PageID == null ? (int?)null : ((int)PageID);
            
        }
    }

}
