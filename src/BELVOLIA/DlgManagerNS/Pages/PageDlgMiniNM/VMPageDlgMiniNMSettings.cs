/*
 * View model of the settings page. Two nullable checkbox values forward every change notification
 * to the page logic's ChangeTopmost and ChangeShowInTaskbar. The OK command calls
 * SeobleNorStatePage(true) on the object held in vml._PM.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static DlgManagerNS.Shared.MView.DlgManagerVMStatic;
using Fendavel.CommonUtils;
using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using ObmeRia.MView.DatabindingHelper;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
	public class VMPageDlgMiniNMSettings : VMPageBase
	{
		#region Commands ...
		//command creation
		public static readonly RoutedCommand CMDOK = new RoutedCommand("CMDOK", typeof(VMPageDlgMiniNMSettings));
		//command binding
		public CommandBinding BindingCMDOK { get; private set; }
		/// <summary>
		/// The direct cast throws InvalidCastException unless vml._PM holds a
		/// VMLPageDlgMiniNMManag.
		/// </summary>
		private void BindingCMDOK_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			(((VMLPageDlgMiniNMManag)vml._PM as VMLPageDlgMiniNMManag)).SeobleNorStatePage(true);
		}
		#endregion Commands ...
		#region MView properties ...
		public MViewType<bool?> IsShowTaskbarRepresentationChecked { get; set; }

        public MViewType<bool?> IsTopmostChecked { get; set; }
		#endregion MView properties ...

        public VMPageDlgMiniNMSettings()
		{
			//properties
			IsShowTaskbarRepresentationChecked = new MViewType<bool?>(false);

            // Handlers are attached after the initial false is set, so that starting value is not
            // forwarded by them.
            IsShowTaskbarRepresentationChecked.PropertyChanged += IsShowTaskbarRepresentationChecked_PropertyChanged;

            IsTopmostChecked = new MViewType<bool?>(false);

            IsTopmostChecked.PropertyChanged += IsTopmostChecked_PropertyChanged;
            //commands
            BindingCMDOK = new CommandBinding(CMDOK, new ExecutedRoutedEventHandler(BindingCMDOK_Executed));

            //Design Time Stuff
            if (HelperDesignTime.IsInDesignTime)
			{
			}
		}

        /// <summary>
        /// e.PropertyName is not checked, so any notification forwards the current Value, including
        /// null, which ChangeTopmost ignores.
        /// </summary>
        void IsTopmostChecked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			vml.ChangeTopmost(this.IsTopmostChecked.Value);
        }

        void IsShowTaskbarRepresentationChecked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			vml.ChangeShowInTaskbar(this.IsShowTaskbarRepresentationChecked.Value);
        }

        #region VMLPage access ...
        public VMLPageDlgMiniNMSettings vml { get { return GetVML<VMLPageDlgMiniNMSettings>(); } }
		public DlgMiniNMParameter param { get { return vml.GetParam<DlgMiniNMParameter>(); } }
		#endregion VMLPage access ...
	}
}
