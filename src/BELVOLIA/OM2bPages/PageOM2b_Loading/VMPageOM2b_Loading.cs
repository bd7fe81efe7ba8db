/*
 * View model for the loading page. It holds the page title, the two notification lines that the
 * logic object rewrites by stage, and a direct reference to the progress bar, which the view hands
 * over in its constructor. It also exposes an abort command binding for the view to register, and
 * it forwards the view's load event to the logic object through vml.
 */
using System;
using ObmeRia.MView;
using BELVOLIA.Shared.View.Helper;
using System.Windows;
using ObmeRia.View.Interfaces;
using DlgManagerNS;

using System.Windows.Input;
using BELVOLIA.Shared.MView;
using ObmeRia.View.AttachedProperties;
using System.Windows.Controls;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.OM2bPages.PageOM2b_Loading
{
    class VMPageOM2b_Loading : ObmeRia.MView.BaseClasses.VMPageBase
    {
        public VMPageOM2b_Loading()
        {
            pageTitel = new ObmeRia.MView.DatabindingHelper.MViewType<string>("EvneNo Cloud Manager");
            BindingCMDAbort = new CommandBinding(CMDAbort, HandleExecutedCMDAbort);
        }


        #region Commands

        public static readonly RoutedCommand CMDAbort = new RoutedCommand("CMDAbort", typeof(VMPageOM2b_Loading));
        public CommandBinding BindingCMDAbort { get; set; }

        public void HandleExecutedCMDAbort(Object sender, ExecutedRoutedEventArgs e)
        {
        }

        #endregion

        public VMLPageOM2b_Loading vml
        {
            get
            {
                // Resolved through the base on each access.
                return base.GetVML<VMLPageOM2b_Loading>();
            }
        }

        #region Code B / for XAML


		public MViewType<string> pageTitel { get; set; }
        /// <summary>
        /// These initial texts match the 500 stage, so the first visible change happens at stage
        /// 1000.
        /// </summary>
        public MViewType<string> UserNotificationFirstLine { get; set; } = new MViewType<string>("Eine Störung beeinträchtigt die Nutzung des");
        public MViewType<string> UserNotificationSecondLine { get; set; } = new MViewType<string>("EvneNo Online-Managers im Plesk Panel.");

        /// <summary>
        /// Null until the view constructor assigns it; the logic reads and writes its Value on
        /// every tick.
        /// </summary>
        internal ProgressBar pProgressBar { get; set; }

        #endregion

        #region Pagemanagement

        internal void PageLoaded()
        {
            vml.PageLoaded();

   
        }

        #endregion



    }
}
