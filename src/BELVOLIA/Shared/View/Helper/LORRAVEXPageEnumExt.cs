/*
 * XAML markup extension that turns an optional PageIDApp set in markup into its boxed int value,
 * or into null when PageID was left unset.
 */
using System;
using System.Windows.Markup;
using ObmeRia.View.Helper;

namespace BELVOLIA.Shared.View.Helper
{
    public class LORRAVEXPageEnumExt : MarkupExtension
    {
        public Nullable<PageIDApp> PageID { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            Nullable<PageIDApp> pageID = PageID;
            Nullable<int> Retval = null;

            if (pageID.HasValue)
                Retval = (int)pageID.GetValueOrDefault();
            return Retval;

        }
    }
}
