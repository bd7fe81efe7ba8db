/*
 * Holds one resource dictionary for each page of the firmware wizard: the bottom bar and two
 * families of device pages. Alongside them sits a lookup from numeric page ID to a property name.
 * The constructor fills only the lookup, and each string in it is spelled exactly like one of the
 * ResourceDictionary properties.
 */
using ObmeRia.MView.Helper;
using System.Collections.Generic;
using System.Windows;

namespace WizFWUpdateNS.Shared.View.Helper
{
    public class WizFWUpdateResourceContainer : BaseLanguageResourceContainer
    {
        #region variables

        #region Pages

        public ResourceDictionary NavigBottom { get; private set; }

        public ResourceDictionary PageHomePlugDownloadError { get; private set; }
        public ResourceDictionary PageHomePlugInfo { get; private set; }
        public ResourceDictionary PageHomePlugSuccess { get; private set; }
        public ResourceDictionary PageHomePlugUpdateError { get; private set; }

        public ResourceDictionary PageRepeaterDownloadError { get; private set; }
        public ResourceDictionary PageRepeaterInfo { get; private set; }
        public ResourceDictionary PageRepeaterSuccess { get; private set; }
        public ResourceDictionary PageRepeaterUpdateError { get; private set; }

        /// <summary>
        /// Public field, not a property. The keys are PageIDWizFWUpdate values cast to int.
        /// </summary>
        public Dictionary<int, string> Enum2PropNameTranslation;

        #endregion Pages

        #endregion variables

        #region Constructor

        public WizFWUpdateResourceContainer() : base()
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so two page IDs sharing
            // one numeric value would make construction fail.
            Enum2PropNameTranslation = new Dictionary<int, string>();
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.NavigBottom, "NavigBottom");

            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageHomePlugDownloadError, "PageHomePlugDownloadError");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageHomePlugInfo, "PageHomePlugInfo");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageHomePlugSuccess, "PageHomePlugSuccess");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageHomePlugUpdateError, "PageHomePlugUpdateError");


            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageRepeaterDownloadError, "PageRepeaterDownloadError");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageRepeaterInfo, "PageRepeaterInfo");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageRepeaterSuccess, "PageRepeaterSuccess");
            Enum2PropNameTranslation.Add((int)PageIDWizFWUpdate.PageRepeaterUpdateError, "PageRepeaterUpdateError");
        }

        #endregion Constructor

    }
}
