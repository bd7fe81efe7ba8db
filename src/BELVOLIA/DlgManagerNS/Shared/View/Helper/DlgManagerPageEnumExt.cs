using System.Windows.Markup;


namespace DlgManagerNS.Shared.View.Helper
{

    /// <summary>
    /// Extends <see cref="MarkupExtension"/> to turn a <see cref="PageIDDlgManager"/> into a value usable for page templates
    /// </summary>
    public class DlgManagerPageEnumExt : MarkupExtension
    {
        /// <summary>
        /// When PageID is not set, XAML receives a null value instead of a page number.
        /// </summary>
        public PageIDDlgManager? PageID { get; set; }



        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            // Returns the page ID as its integer value, so templates can be compared with the int
            // page IDs used by the factory.
            return PageID == null ? (int?)null : (int)PageID;
        }
    }
}
