using System.Diagnostics;
using Common;
using Fendavel.MSystemHlp;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared.View.Helper
{
    /// <summary>
    /// Common page base that forwards navigation callbacks to the base class, typed as the concrete
    /// VML page.
    /// </summary>
    public class VMLOM2PageBase<VMLTYPE, VMTYPE>: VMLPageBase where VMLTYPE: VMLPageBase where VMTYPE: VMPageBase
    {
        /// <summary>
        /// Der Dispatcher mit dem der Code im GUI-Thread ausgeführt werden muss
        /// </summary>
        protected DoOnDispatcherDelegate _doOnGuiDispatcher = null;

        /// <summary>
        /// System-ID der Page
        /// </summary>
        public readonly PageIDApp _ID;

        /// <summary>
        /// MM der Anwendung
        /// </summary>
        protected readonly IOM2b_ModelMain _om2bMM = null;

        /// <summary>
        /// Sichtbarkeit der Seite
        /// </summary>
        protected bool _isPageActive = false;

        /// <summary>
        /// Fuer das LogFile
        /// </summary>
        private readonly string _label;

        /// <summary>
        /// C'tor
        /// </summary>
        public VMLOM2PageBase(PageIDApp id) : base()
        {
            // Null when the running application does not implement IOM2b_ModelMain; members using
            // _om2bMM then throw.
            _om2bMM = System.Windows.Application.Current as IOM2b_ModelMain;
            // wir nehmen nen String fuer das Label
            string idString = id.ToString();

            string name;
            // Ids longer than 12 characters lose their first 7, e.g. "PageOM2b_Settings" becomes
            // "b_Settings".
            if (idString.Length <= 12)
                name = idString;
            else
                name = idString.Substring(7);

            _label = string.Format("(OM2bVMPageBase) {0} - ", name);
            ShortName = _label;
            _ID = id;
            // Depends on _guiDispatcher already being set by the base constructor.
            _doOnGuiDispatcher = DispatcherHelper.CreateDoOnDispatcher(_guiDispatcher, System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Bekommt das VM für diese VML-Seite
        /// </summary>
        public VMTYPE vm
        {
            get
            {
                return GetVM<VMTYPE>();
            }
        }

        ///----------------------------------------------------------------------------------------
        /// <summary>
        /// AppX-Window-Handling-Objekt holen
        /// </summary>
        protected IAppXWindowHandling _appxWindowHandling
        {
            get
            {
                return _om2bMM.GetAppXWindowHandling();
            }
        }

        /// <summary>
        /// CastBlindHelfer um auf den richtigen Parameter zugreifen zu können.
        /// (Der Cast ist leider zwingend erforderlich)
        /// </summary>
        internal LORRAVEXAppParameter AppParam
        {
            get
            {
                return GetParam<LORRAVEXAppParameter>();
            }
        }
        #region INavigPage Members

        /// <summary>
        /// Wird einmalig von der Navigation aufgerufen
        ///nachdem eine Instanz der entsprechenden VML<PageName>
        ///erzeugt wurde und davor noch keine Instanz dieser VML-Klasse
        ///geholt wurde, also bein GetVMLPageClass<VML<PageName>>(<PageID.PageNameXXX>)
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            // this as VMLTYPE is null if the actual class is not VMLTYPE.
            base.PageCalledOnInitPage(this as VMLTYPE);
        }

        /// <summary>
        /// Aktiviert eine Seite
        /// </summary>
        public override bool OnSetActive()
        {
            _isPageActive = true;

            #region Logging
            // Records the page as current before the base activation runs.
            AppParam.currentPageOrCard.Value = this._ID;
            #endregion

            base.OnSetActive();
            return base.PageCalledOnSetActive(this as VMLTYPE);
        }

        /// <summary>
        /// Deaktiviert eine Seite
        /// </summary>
        public override bool OnKillActive()
        {
            // Cleared before the base call, so the page already counts as inactive during it.
            _isPageActive = false;

            return base.PageCalledOnKillActive(this as VMLTYPE);
        }
        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this as VMLTYPE);
        }
        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this as VMLTYPE);
        }
        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this as VMLTYPE);
        }
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this as VMLTYPE);
        }
        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this as VMLTYPE);
        }
        public override void OnCancel()
        {
            base.PageCalledOnCancel(this as VMLTYPE);
        }
        #endregion INavigPage Members

        /// <summary>
        /// Both arguments must have values; a null int? throws InvalidOperationException at .Value.
        /// </summary>
        protected void Execute_SelectPageCMD(int? s, int? t)
        {
            Execute_SelectPageCMD((PageIDApp)s.Value, (PageIDApp)t.Value);
        }

        protected void Execute_SelectPageCMD(int? s, PageIDApp t)
        {
            Execute_SelectPageCMD((PageIDApp)s.Value, t);
        }

        protected void Execute_SelectPageCMD(PageIDApp s, PageIDApp t)
        {
            // Passes true as the third argument on every call.
            _PM.GetVMLMainBase().SelectPageCMD((int)s, (int)t, true);            
        }
        /// <summary>
        /// DebugOut
        /// </summary>
        /// <param name="str"></param>
        /// <param name="args"></param>
        [Conditional("DEBUG_OUT")]
        protected void DebugOut(string str, params object[] args)
        {
            // Being conditional, both overloads and their argument formatting vanish unless
            // DEBUG_OUT is defined.
            DebugOut(string.Format(str, args));
        }

        /// <summary>
        /// DebugOut
        /// </summary>
        /// <param name="str"></param>
        [Conditional("DEBUG_OUT")]
        protected void DebugOut(string str)
        {
            OutputHelper.WriteLine(_label + str);
        }
    }

}
