using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ObmeRia.View.Helper;
using System.Windows.Interop;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// Local reference to main page of a frame page
	/// </summary>
	public class VMLMainBase : VMLPageBase
	{
		/// <summary>
		/// Null until SetVMMainBase is called; OnRealizePageView and OnRealizeClose dereference it
		/// without a check.
		/// </summary>
		protected VMMainBase _vmMain;
		/// <summary>
		/// HelpCMD dereferences this without a check, so SetVMFactory must run before any help
		/// request.
		/// </summary>
		public IVMFactory _ivmFactory;
		/// <summary>
		/// Created lazily on the first HelpCMD and reused for every later call.
		/// </summary>
		protected MCommon.CHMHelp chmHelper;	

        /// <summary>
        /// Created in the constructor and never reassigned here, so the null checks below always
        /// pass unless a subclass clears it.
        /// </summary>
        protected List<VMLPageManagBase> _pageManager; // liste von PageManager(-klassen); derzeit nur für IPS eingesetzt

		public void SetVMMainBase( VMMainBase vm )
		{
			_vmMain = vm;
		}

		public virtual void SetVMFactory( IVMFactory ivmFactory )
		{
			_ivmFactory = ivmFactory;
		}

		public VMLMainBase()
		{
            _pageManager = new List<VMLPageManagBase>();
		}

		public virtual bool Init()
		{
			return true;
		}

		public virtual void WizBtnCMD( NavigBottomBtnID? btnID )
		{
			// i.A. nur bei locale Wizards implementiert
		}

		public virtual void SelectPageCMD( int? sourceID, int? targetID, bool? killstack )
		{
			// i.A. nur bei IPS implementiert
		}

		public virtual void NotifyPageCMD( int? targetPage, object payload ) 
		{
		}

		public virtual void OverlayHelpCMD( VMOverlayHelpCMDParameter para )
		{
			// i.A. nur bei IPS implementiert
		}

		/// <summary>
		/// Sinnvoll im lokalen Frame, da eine Help.html nur existieren kann, wenn es einen doc (=common.xml) Eintrag gibt
		/// </summary>
		/// <param name="targetHelpPage"></param>
		public virtual void HelpCMD( uint? targetHelpPage )
		{
			// Lazy creation keeps frames that never open help from allocating the helper.
			if ( chmHelper == null )
				chmHelper = new MCommon.CHMHelp();

			// A null window leaves the handle at IntPtr.Zero, so the help opens without an owner.
			Window owner = _ivmFactory.GetCurrentWindow();
			IntPtr int_helpwindow = IntPtr.Zero;
			if ( owner != null )
				int_helpwindow = new WindowInteropHelper( owner ).Handle;
            
			// The file name is shared with the setup script, so renaming it here alone breaks help
			// lookup after install.
			string strChmFile = "Online Manager.chm";        // WICHTIG: Dateiname muss auch in Createsetup.iss als Online Manager.chm gesetzt werden 
			if ( targetHelpPage != null )
			{
                // The nullable topic number is cast to the HelpTopic enum only to pick the file;
                // the raw number is still passed as the topic id.
                HelpTopic ht = (HelpTopic)targetHelpPage;

                // These two topics live in a separate help file and are also reported before the
                // help opens.
                if ( ht == HelpTopic.FAQ_Fachglossar || ht == HelpTopic.FAQ_Inetanschluss_Geraetekonfig )
                {
                    strChmFile = "faq.chm";
                    SendFAQFachglossarDorrolor();
                }

				// The reporting call above runs first, so it happens even if showing the help
				// fails.
				chmHelper.ShowHelp( int_helpwindow, strChmFile, (uint)targetHelpPage );
			}
			else
				chmHelper.ShowHelp( int_helpwindow, strChmFile, 0 );      // immer Help_Page_Inhalt
		}

        private void SendFAQFachglossarDorrolor()
        {
            // Reporting is skipped quietly when the application does not provide the model or the
            // reporting interface.
            ObmeRia.Model.ITAHMAppModelMain appModel = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            if ( appModel == null )
                return;

            ObmeRia.Model.IDorroLorReporting dorrolor = appModel.GetIDorroLorReporting();
            if ( dorrolor == null )
                return;

            dorrolor.EnqueueFAQFachglossar( appModel.IsINetAvailable() );
        }

		public virtual bool OnRealizePageView( VMLPageBase newPage, VMPageBase vm )
		{
			return _vmMain.OnRealizePageView( newPage, vm );
		}

		/// <summary>
		/// Returns true whenever the manager list exists, even when it is empty or no manager acted
		/// on the change.
		/// </summary>
		public virtual bool OnSetStack( VPageBackStackInfoStack pageBackStack, VMLPageBase actPage )
		{
			bool blRes = false;

            if (_pageManager != null)
            {
                foreach (VMLPageManagBase iPageManager in _pageManager)
                {
                    iPageManager.InformBackStackChange(pageBackStack, actPage);
                }
                blRes = true;
            }

			return blRes;
		}

		/// <summary>
		/// Only managers implementing the top back button interface are told; others are skipped.
		/// </summary>
		public virtual void OnSetBackButtonEnable( bool enable )
		{
			if ( _pageManager != null )
			{
				foreach ( VMLPageManagBase iPageManager in _pageManager )
				{
					ObmeRia.MView.Helper.IVMLManagNavigTopBackButton iDBAction 
						= iPageManager as ObmeRia.MView.Helper.IVMLManagNavigTopBackButton;
					if ( iDBAction != null )
						iDBAction.SetBackButtonEnable( enable );
				}
			}
		}

        /// <summary>
        /// call this method from within the other frame (VMLMainX) in methods like OnSelectedPage(...)
        /// </summary>
        /// <param name="closedState"></param>
        public virtual void OnRealizeClose(ObmeRia.MView.Helper.WizCloseState closedState)
        {
            _vmMain.Cleanup(closedState);
        }

        /// <summary>
        /// call this method from within the other frame (VMLMainX) in methods like OnSelectedPage(...)
        /// </summary>
        /// <param name="id"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public virtual bool OnSetButtonNavigation( NavigBottomBtnID id, ObmeRia.MView.Helper.NavigBottomParameter para )
        {
			// wenn sie von der Implementierung eines Managers überschrieben wird, im Manager u.U. den base.On.... nicht aufrufen!
			// Grund: In ips muss ein PM für die kompilierten bottomBarButtons genutzt werden. Dieser setzt seine Buttons auf culture
			// fest, obwohl letztlich gar kein Button von ihm gehandelt wird. Das führt zu gesperrten ifx, da der tatsächlich
			// funktionierende PM seine culture nicht mehr ändern kann!
			// im ips-PM gibt es dadurch eine stetige Neuaufbereitung der bottom buttons
			bool blRes = false;
			
			// Starts true and turns false if any navigation manager refuses, yet every manager is
			// still called; an empty list yields true.
			if ( _pageManager != null )
			{
				blRes = true;
				foreach ( VMLPageManagBase iPageManager in _pageManager )
				{
					ObmeRia.MView.Helper.IVMLWizNavigButton iWizButton 
						= iPageManager as ObmeRia.MView.Helper.IVMLWizNavigButton;
					if ( iWizButton != null )
					{
						if ( !iWizButton.SetButtonNavigation( id, para ) )
							blRes = false;
					}
				}
			}
			return blRes;
        }

		public virtual bool OnChangeWndTopMost( bool value )
		{
			return false;
		}

		public virtual bool OnChangeWndShowInTaskbar( bool value )
		{
			return false;
		}

		/// <summary>
		/// Duplicates are not checked, so adding a manager twice makes it receive every callback
		/// twice.
		/// </summary>
		public bool AddPageManager( VMLPageManagBase pmanag )
		{
			bool blRes = false;
			if ( _pageManager != null )
			{
				_pageManager.Add( pmanag );
				blRes = true;
			}
			return blRes;
		}
	}
}
