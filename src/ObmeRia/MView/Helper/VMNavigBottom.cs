using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// View model of the bottom navigation bar: text and state of its five buttons, which start
    /// collapsed until the page logic sets them.
    /// </summary>
    public class VMNavigBottom : VMPageBase
    {
        public MViewType<NavigBottomParameter> BtnAbort { get; set; }
        public MViewType<NavigBottomParameter> BtnPrev { get; set; }
        public MViewType<NavigBottomParameter> BtnNext { get; set; }
        public MViewType<NavigBottomParameter> BtnFinished { get; set; }
        public MViewType<NavigBottomParameter> BtnCommit { get; set; }

        public VMNavigBottom()
        {
            BtnAbort = new MViewType<NavigBottomParameter>(Hidden());
            BtnPrev = new MViewType<NavigBottomParameter>(Hidden());
            BtnNext = new MViewType<NavigBottomParameter>(Hidden());
            BtnFinished = new MViewType<NavigBottomParameter>(Hidden());
            BtnCommit = new MViewType<NavigBottomParameter>(Hidden());
        }

        private static NavigBottomParameter Hidden()
        {
            return new NavigBottomParameter(null, System.Windows.Visibility.Collapsed, false);
        }

        public void SetBtnAbort(NavigBottomParameter para) { BtnAbort.Value = para; }
        public void SetBtnNext(NavigBottomParameter para) { BtnNext.Value = para; }
        public void SetBtnFinished(NavigBottomParameter para) { BtnFinished.Value = para; }
        public void SetBtnCommit(NavigBottomParameter para) { BtnCommit.Value = para; }

        /// <summary>
        /// Sets the button of id; false for an id that is no button of this bar or without para.
        /// </summary>
        public bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para)
        {
            if (para == null)
                return false;
            switch (id)
            {
                case NavigBottomBtnID.NavAbort:
                    SetBtnAbort(para);
                    return true;
                case NavigBottomBtnID.NavPrev:
                    BtnPrev.Value = para;
                    return true;
                case NavigBottomBtnID.NavNext:
                    SetBtnNext(para);
                    return true;
                case NavigBottomBtnID.NavFinish:
                    SetBtnFinished(para);
                    return true;
                case NavigBottomBtnID.NavCommit:
                    SetBtnCommit(para);
                    return true;
                default:
                    return false;
            }
        }
    }
}
