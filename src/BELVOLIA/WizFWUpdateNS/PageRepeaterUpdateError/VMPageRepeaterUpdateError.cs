/*
 * View model for the error page. It holds two bindable strings that VMLPageRepeaterUpdateError
 * fills from the flash result code, either directly or through SetErrorMessageAndSolution.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

namespace WizFWUpdateNS.PageRepeaterUpdateError
{
    public class VMPageRepeaterUpdateError : VMPageBase
    {
        public VMLPageRepeaterUpdateError vml { get { return GetVML<VMLPageRepeaterUpdateError>(); } }

        public MViewType<string> FWFlashError { get; set; }
        public MViewType<string> FWFlashSolution { get; set; }

        public VMPageRepeaterUpdateError()
            : base()
        {
            // These placeholder texts stay visible whenever no message is assigned, such as for a
            // NoError code or at design time.
            this.FWFlashError = new MViewType<string>("ERROR");
            this.FWFlashSolution = new MViewType<string>("SOLUTION");
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                return;
            }
        }

        /// <summary>
        /// Sets both values together so the error and its solution always come from the same case.
        /// </summary>
        internal void SetErrorMessageAndSolution(string error, string solution)
        {
            this.FWFlashError.Value = error;
            this.FWFlashSolution.Value = solution;
        }

    }
}
