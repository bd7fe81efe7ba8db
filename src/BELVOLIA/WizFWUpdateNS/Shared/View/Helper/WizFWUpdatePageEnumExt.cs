/*
 * Lets XAML name a wizard page by its PageIDWizFWUpdate member and receive the page ID as a
 * nullable int. When PageID is not set, the extension yields null.
 */
using ObmeRia.View.Helper;
using System;
using System.Windows;
using System.Windows.Markup;

namespace WizFWUpdateNS.Shared.View.Helper
{
    public class WizFWUpdatePageEnumExt : MarkupExtension
    {
        #region property PageID

        public PageIDWizFWUpdate? PageID
        {
            get;
            set;
        }

        #endregion property PageID

        #region MarkupExtensionProvider

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return PageID.HasValue ? (int?)(int)PageID.Value : null;
        }

        #endregion MarkupExtensionProvider
    }
}
