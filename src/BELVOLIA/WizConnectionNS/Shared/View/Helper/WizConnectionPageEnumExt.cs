/*
 * Markup extension that turns a nullable page enum into a nullable int for XAML, so a missing page
 * stays null rather than becoming zero.
 */
namespace WizConnectionNS.Shared.View.Helper
{
    using System;
    using System.Windows.Markup;

    public class WizConnectionPageEnumExt : MarkupExtension
    {
        public Nullable<PageIDWizConnection> PageID { get; set; }

        public WizConnectionPageEnumExt()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null PageID casts to a null int? instead of throwing.
            return (Nullable<int>)PageID;
        }
    }
}
