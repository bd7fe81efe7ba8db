/*
 * Page logic for the settings page. Its lifecycle overrides only forward to the base PageCalled
 * hooks. The two Change methods take checkbox states from VMPageDlgMiniNMSettings and pass them to
 * the VMLMainBase object returned by _PM.GetVMLMainBase.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using System.Windows;
using Fendavel.MSystemHlp;
namespace DlgManagerNS.Pages.PageDlgMiniNM
{
	public class VMLPageDlgMiniNMSettings : VMLPageBase
	{
		#region functions and other refs ...
		private ModelMain _modelMain;
		private ITAHMAppModelMain _lorravexAppModelMain;
		#endregion functions and other refs ..

		#region VMLPage access ...
		public DlgMiniNMParameter param { get { return GetParam<DlgMiniNMParameter>(); } }

		public VMPageDlgMiniNMSettings vm { get { return GetVM<VMPageDlgMiniNMSettings>(); } }
		#endregion VMLPage access ...

		/// <summary>
		/// The application object must implement ITAHMAppModelMain, otherwise GetModelMain is
		/// called on null and throws.
		/// </summary>
		public override void OnInitPage()
		{
			_lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
			_modelMain = _lorravexAppModelMain.GetModelMain();

			//init local models here
			base.OnInitPage();

			PageCalledOnInitPage(this);
		}

		public override bool OnSetActive()
		{
			return PageCalledOnSetActive(this);
		}

		public override void OnShowPage()
		{
			PageCalledOnShowPage(this);
        }

		public override bool OnKillActive()
		{
			return PageCalledOnKillActive(this);
		}

		public override void OnHidePage()
		{
			PageCalledOnHidePage(this);
		}

		public override void OnCleanupPage()
		{
			PageCalledOnCleanupPage(this);
		}

		public override bool OnQueryIsModified()
		{
			return PageCalledOnQueryIsModified(this);
		}

		public override bool OnQueryCancel()
		{
			return PageCalledOnQueryCancel(this);
		}

		public override void OnCancel()
		{
			PageCalledOnCancel(this);
		}

		public override bool OnApply()
		{
			return PageCalledOnApply(this);
		}

		public override void OnOK()
		{
			PageCalledOnOK(this);
		}

		public override bool OnNext()
		{
			return PageCalledOnNext(this);
		}

		public override bool OnBack()
		{
			return PageCalledOnBack(this);
		}

		public override bool OnFinish()
		{
			return PageCalledOnFinish(this);
		}

        /// <summary>
        /// Does nothing when _PM is null, when it returns no main object, or when value is null (an
        /// indeterminate checkbox); otherwise passes the bool on.
        /// </summary>
        internal void ChangeTopmost(bool? value)
        {
            VMLMainBase main = _PM != null ? _PM.GetVMLMainBase() : null;
            if (main != null && value.HasValue)
                main.OnChangeWndTopMost(value.Value);
        }

        /// <summary>
        /// Same null rules as ChangeTopmost, applied to the taskbar setting.
        /// </summary>
        internal void ChangeShowInTaskbar(bool? value)
        {
            VMLMainBase main = _PM != null ? _PM.GetVMLMainBase() : null;
            if (main != null && value.HasValue)
                main.OnChangeWndShowInTaskbar(value.Value);
        }
    }
} //end of namespace DlgManagerNS.Pages.PageDlgMiniNM
