/*
 * Empty view model for the template page. vml and param are looked up on each access, so param
 * needs an attached VML.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

namespace DlgManagerNS.Pages.PageDlgTemplate
{
    public class VMPageDlgTemplate : VMPageBase
    {
        #region properties

        public VMLPageDlgTemplate vml
        {
            get { return GetVML<VMLPageDlgTemplate>() as VMLPageDlgTemplate; }
        }

        public DlgTemplateParameter param { get { return this.vml.GetParam<DlgTemplateParameter>() as DlgTemplateParameter; } }

        #endregion

        #region ctor
        /// <summary>
        /// The establishment
        /// </summary>
        public VMPageDlgTemplate()
        {
        }
        #endregion
    }
}
