//
// DO NOT MANUALLY EDIT THIS FILE.  IT IS AUTO-GENERATED.
//

using System.Windows;
using ObmeRia.MView.Helper;

namespace WizAccessErrorNS.Shared.View.Helper
{
    /// <summary>
    /// WizAccessErrorPageEnumExt
    /// </summary>
    public class WizAccessErrorPageEnumExt : System.Windows.Markup.MarkupExtension 
    {
        /// <summary>
        /// Page ID
        /// </summary>
        public PageIDWizAccessError? PageID { get; set; }
        /// <summary>
        /// ProvideValue
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            // A null PageID gives null in XAML; otherwise the enum value is handed out as a
            // nullable int page ID.
            return (PageID==null)?null:(int?)PageID;
        }
    }

    /// <summary>
    /// Helper class for multi-lingual resources
    /// </summary>
    public class WizAccessErrorResourceContainer : BaseLanguageResourceContainer
    {
        /// <summary>
        /// Enum2PropNameTranslation
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> Enum2PropNameTranslation;
        /// <summary>
        /// Resources of the page PageFault
        /// </summary>
        public ResourceDictionary PageFault { get; private set; }
        /// <summary>
        /// Resources of the page PageHotlineCall
        /// </summary>
        public ResourceDictionary PageHotlineCall { get; private set; }
        /// <summary>
        /// Resources of the page PageResult
        /// </summary>
        public ResourceDictionary PageResult { get; private set; }
        /// <summary>
        /// Resources of the page PageSolution
        /// </summary>
        public ResourceDictionary PageSolution { get; private set; }
        /// <summary>
        /// Resources of the page NavigBottom
        /// </summary>
        public ResourceDictionary NavigBottom { get; private set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public WizAccessErrorResourceContainer()
        {
           // The keys are PageIDWizAccessError values and must name the ResourceDictionary
           // properties above; 4, 6, 7, 8 and 9 are the only IDs mapped.
           Enum2PropNameTranslation = new System.Collections.Generic.Dictionary<int, string>();
            Enum2PropNameTranslation.Add(6,"PageFault");
            Enum2PropNameTranslation.Add(7,"PageHotlineCall");
            Enum2PropNameTranslation.Add(8,"PageResult");
            Enum2PropNameTranslation.Add(9,"PageSolution");
            Enum2PropNameTranslation.Add(4,"NavigBottom");
        }
    }

}
