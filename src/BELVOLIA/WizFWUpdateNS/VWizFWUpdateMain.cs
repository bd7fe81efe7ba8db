namespace WizFWUpdateNS {
    /// <summary>
    /// VWizFWUpdateMain
    /// </summary>
    public partial class VWizFWUpdateMain : ObmeRia.View.BaseClasses.VMainBase {
        
        private VPages _vPages;
        
        private VNavigBottomFact _vNavigBottom;
        
        private VNavigTopFact _vNavigTop;
        
        public VWizFWUpdateMain()
        {
            
            this.InitializeComponent();
        }
        
        public override bool Init()
        {
            this._vPages = new VPages();
            this._vNavigBottom = new VNavigBottomFact();
            this._vNavigTop = new VNavigTopFact();
            this._framePageFactoryDict.Add(this.frmContent, this._vPages);
            this._framePageFactoryDict.Add(this.frmNaviBottom, this._vNavigBottom);
            this._framePageFactoryDict.Add(this.frmTop, this._vNavigTop);
            return base.Init();
        }
        protected override void OnBaseChangeViewContent(object sender, ObmeRia.MView.ChangeContentEventArgs e)
        {
            base.OnBaseChangeViewContent(sender, e);
        }
        
        protected override void OnBaseChangeWindowState(object sender, ObmeRia.MView.CustomEventArgs<ObmeRia.View.Helper.WindowControlID> e)
        {
            e.ErrorCode = 1;
            switch (((ObmeRia.View.Helper.WindowControlID)(e.ID)))
            {
                case ObmeRia.View.Helper.WindowControlID.Close:
                    // Close main dialog
					this._allowWindowClose = true;
					
					if (!this._isWindowClosing)
					{
						base.Close();
					}
					
					break;
                case ObmeRia.View.Helper.WindowControlID.ExitApp:
                case ObmeRia.View.Helper.WindowControlID.Activate:
                case ObmeRia.View.Helper.WindowControlID.Focus:
                case ObmeRia.View.Helper.WindowControlID.Move:
                    break;
            }
        }        
        
        protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosingBase(sender, e);
        }
        
        public override void RestoreNormalBackground()
        {
        }
        
        public override void RestoreTransparentBackground()
        {
        }
    }
    
    internal class VNavigTopFact : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {
        
        
        /// <summary>
        /// Page factory method
        /// </summary>		
        public System.Windows.Controls.Page GetPageInstance(int id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page page = null;
            // Try to find page in cache
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance(((WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate)(id)), vm);
        }
        
        /// <summary>
        /// Page factory method
        /// </summary>		
        private System.Windows.Controls.Page GetPageInstance(WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page pageInstance = null;
            if (id == WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.NavigTop)
            {
                pageInstance = new ObmeRia.View.Controls.VNavigTop();
                pageInstance.DataContext = vm;
            }
            if (pageInstance != null)
            {
                this._cache.Add(((int)(id)), pageInstance);
            }
            return pageInstance;
        }
        
        public bool SetFocus()
        {
            return false;
        }
    }
    
    internal class VPages : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {
        
        public System.Windows.Controls.Page GetPageInstance(int id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page page = null;
            // Try to find page in cache
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance(((WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate)(id)), vm);
        }
        
        private System.Windows.Controls.Page GetPageInstance(WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page pageInstance = null;
            switch (id)
            {
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageHomePlugDownloadError:
                    pageInstance = new WizFWUpdateNS.VPageHomePlugDownloadError(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageHomePlugInfo:
                    pageInstance = new WizFWUpdateNS.VPageHomePlugInfo(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageHomePlugSuccess:
                    pageInstance = new WizFWUpdateNS.VPageHomePlugSuccess(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageHomePlugUpdateError:
                    pageInstance = new WizFWUpdateNS.VPageHomePlugUpdateError(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageRepeaterDownloadError:
                    pageInstance = new WizFWUpdateNS.VPageRepeaterDownloadError(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageRepeaterInfo:
                    pageInstance = new WizFWUpdateNS.VPageRepeaterInfo(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageRepeaterSuccess:
                    pageInstance = new WizFWUpdateNS.VPageRepeaterSuccess(vm);
                    break;
                case WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.PageRepeaterUpdateError:
                    pageInstance = new WizFWUpdateNS.VPageRepeaterUpdateError(vm);
                    break;
            }
            if (pageInstance != null)
            {
                this._cache.Add(((int)(id)), pageInstance);
            }
            return pageInstance;
        }
        
        public bool SetFocus()
        {
            return false;
        }
    }
    
    internal class VNavigBottomFact : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {
        /// <summary>
        /// Page factory method
        /// </summary>		
        public System.Windows.Controls.Page GetPageInstance(int id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page page = null;
            // Try to find page in cache
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance(((WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate)(id)), vm);
        }
        
        /// <summary>
        /// Page factory method
        /// </summary>		
        public System.Windows.Controls.Page GetPageInstance(WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page pageInstance = null;
            if (id == WizFWUpdateNS.Shared.View.Helper.PageIDWizFWUpdate.NavigBottom)
            {
                pageInstance = new ObmeRia.View.Controls.VNavigBottom();
                pageInstance.DataContext = vm;
            }
            if (pageInstance != null)
            {
                this._cache.Add(((int)(id)), pageInstance);
            }
            return pageInstance;
        }
        
        public bool SetFocus()
        {
            return false;
        }
    }
    
    /// <summary>
    /// VPageHomePlugSuccess
    /// </summary>
    public partial class VPageHomePlugSuccess : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageHomePlugSuccess Constructor
        /// </summary>
        public VPageHomePlugSuccess(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageHomePlugSuccess.VMPageHomePlugSuccess vm = (vmBase as WizFWUpdateNS.PageHomePlugSuccess.VMPageHomePlugSuccess);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageHomePlugInfo
    /// </summary>
    public partial class VPageHomePlugInfo : System.Windows.Controls.Page {
        
        /// <summary>
        /// vPageHomePlugInfo Constructor
        /// </summary>
        public VPageHomePlugInfo(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageHomePlugInfo.VMPageHomePlugInfo vm = (vmBase as WizFWUpdateNS.PageHomePlugInfo.VMPageHomePlugInfo);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageHomePlugDownloadError
    /// </summary>
    public partial class VPageHomePlugDownloadError : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageHomePlugDownloadError Constructor
        /// </summary>
        public VPageHomePlugDownloadError(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageHomePlugDownloadError.VMPageHomePlugDownloadError vm = (vmBase as WizFWUpdateNS.PageHomePlugDownloadError.VMPageHomePlugDownloadError);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageHomePlugUpdateError
    /// </summary>
    public partial class VPageHomePlugUpdateError : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageHomePlugUpdateError Constructor
        /// </summary>
        public VPageHomePlugUpdateError(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageHomePlugUpdateError.VMPageHomePlugUpdateError vm = (vmBase as WizFWUpdateNS.PageHomePlugUpdateError.VMPageHomePlugUpdateError);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageRepeaterDownloadError
    /// </summary>
    public partial class VPageRepeaterDownloadError : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageRepeaterDownloadError Constructor
        /// </summary>
        public VPageRepeaterDownloadError(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageRepeaterDownloadError.VMPageRepeaterDownloadError vm = (vmBase as WizFWUpdateNS.PageRepeaterDownloadError.VMPageRepeaterDownloadError);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageRepeaterInfo
    /// </summary>
    public partial class VPageRepeaterInfo : System.Windows.Controls.Page {
        
        /// <summary>
        /// vPageRepeaterInfo Constructor
        /// </summary>
        public VPageRepeaterInfo(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageRepeaterInfo.VMPageRepeaterInfo vm = (vmBase as WizFWUpdateNS.PageRepeaterInfo.VMPageRepeaterInfo);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageRepeaterSuccess
    /// </summary>
    public partial class VPageRepeaterSuccess : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageRepeaterSuccess Constructor
        /// </summary>
        public VPageRepeaterSuccess(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageRepeaterSuccess.VMPageRepeaterSuccess vm = (vmBase as WizFWUpdateNS.PageRepeaterSuccess.VMPageRepeaterSuccess);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
    
    /// <summary>
    /// VPageRepeaterUpdateError
    /// </summary>
    public partial class VPageRepeaterUpdateError : System.Windows.Controls.Page {
        
        /// <summary>
        /// VPageRepeaterUpdateError Constructor
        /// </summary>
        public VPageRepeaterUpdateError(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            WizFWUpdateNS.PageRepeaterUpdateError.VMPageRepeaterUpdateError vm = (vmBase as WizFWUpdateNS.PageRepeaterUpdateError.VMPageRepeaterUpdateError);
            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
}
