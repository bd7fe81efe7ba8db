/*
 * Shows the help and error-diagnosis page's easy-support link only while at least one router from
 * the application's info model passes TR064RouterHelper.IsRouterActiveAndOnline. OnSetActive
 * computes this state and subscribes to the info callback's router-change event. OnKillActive
 * removes that subscription, so the two calls must stay paired. Change events re-run the check
 * through the GUI dispatcher. The other lifecycle overrides only forward to the base class's
 * page-called hooks.
 */
using ObmeRia.MView.BaseClasses;

using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using System.Windows;
using ObmeRia.Model;
using System.Threading;
using System.Windows.Threading;
using MCommon;

namespace BELVOLIA.Pages.PageHelpErrorDiag
{
    internal class VMLPageHelpErrorDiag : VMLPageBase
    {
        public VMLPageHelpErrorDiag() { }

        #region helper

        /// <summary>
        /// Greift auf die DataContext VMselbst beim Programmstart wird der Pagecall noch nicht ausgeführt!
        /// </summary>
        public VMPageHelpErrorDiag vm
        {
            // Calls GetVM on every access instead of caching the result, so it always reflects the
            // view model the base class holds at that moment.
            get { return GetVM<VMPageHelpErrorDiag>(); }
        }
        #endregion

        #region Locical
        public override void OnInitPage()
        {
            base.OnInitPage();

            base.PageCalledOnInitPage(this);
        }
        public override bool OnSetActive()
        {
            // Runs before subscribing, so the link matches the current routers even if no change
            // event ever arrives.
            UpdateEasySupportCommandLinkState();

            var appModel = Application.Current as ITAHMAppModelMain;
            if( appModel != null )
            {
                var infoCB = appModel.GetMInfraISClientInfoCBImpl();
                if( infoCB != null )
                {
                    // A second += with the same handler would attach it twice, so this relies on
                    // OnKillActive removing it before the next activation.
                    infoCB.InfoCMIOB_TR64Router_Changed += misCB_InfoCMIOB_TR64Router_Changed;
                }
            }

            bool pageCalled = base.PageCalledOnSetActive(this);
            return base.OnSetActive();
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }
        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }
        public override bool OnKillActive()
        {
            var appModel = Application.Current as ITAHMAppModelMain;
            if( appModel != null )
            {
                var infoCB = appModel.GetMInfraISClientInfoCBImpl();
                if( infoCB != null )
                {
                    // Uses the same app-model and callback lookup as the subscription; if either
                    // lookup returns null, nothing is detached.
                    infoCB.InfoCMIOB_TR64Router_Changed -= misCB_InfoCMIOB_TR64Router_Changed;
                }
            }

            bool pageCalled = base.PageCalledOnKillActive(this);
            return base.OnKillActive();
        }
        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }
        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel( this );
        }
        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }


        internal bool OnCMDStartRemoteControl()
        {
            return false;
        }

        #endregion

        #region EasySupport

        public void CCTActivateEasySupport_Executed()
        {
                       
        }


        void misCB_InfoCMIOB_TR64Router_Changed( object sender, MISCBCustomEventArgs<CMIOB_TR64Router> e )
        {
            // The handler ignores sender and args and rereads the whole router list. BeginInvoke
            // queues the refresh at normal priority, so EasySupportVisibility is only written on
            // the dispatcher's thread.
            _guiDispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart( delegate()
                {
                    UpdateEasySupportCommandLinkState();
                } ) );
        }

        private void UpdateEasySupportCommandLinkState()
        {
            // Stays null when the app model or info model is missing, which ends in a collapsed
            // link.
            CMIOB_TR64Router[] routers = null;

            var appModel = Application.Current as ITAHMAppModelMain;
            if( appModel != null )
            {
                var infoModel = appModel.GetMInfraISClientInfoMain();
                if( infoModel != null )
                    routers = infoModel.GetTR64RouterObjects();
            }

            var isRouterOnline = false;
            if( routers != null )
            {
                // Stops at the first router that qualifies; an empty array leaves the flag false.
                // For example, with three routers where only the second is online, two checks run
                // and the link becomes Visible.
                foreach( var router in routers )
                {
                    if( TR064RouterHelper.IsRouterActiveAndOnline( router ) )
                    {
                        isRouterOnline = true;
                        break;
                    }
                }
            }

            // Both branches write the value, so a router going offline hides the link again.
            if( isRouterOnline )
                vm.EasySupportVisibility.Value = Visibility.Visible;
            else
                vm.EasySupportVisibility.Value = Visibility.Collapsed;

        }
        
        #endregion


    }
}
