/*
 * Declares model-side contracts: push-info session data, main adapter settings with change
 * notification and disposal, the adapter the main state machine uses to reach management and
 * switch pages, and the network overview's list view flag.
 */
using System;
using System.ComponentModel;

using MCommon;
using ObmeRia.MView;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.Model
{
    public interface IAppX4PushinfoData
    {
        bool IsFirstSession();
    }

    internal interface IMainAdapterSettings : INotifyPropertyChanged, IDisposable
    {
        TimeSpan AuthenticatedKeepAliveInterval { get; set; }
    }

    /// <summary>
    /// Adapter between the main state machine and the application
    /// </summary>
    internal interface IMainStateMachineAdapter
    {
        IVMLOM2bMainManagement GetMainManagement();
        void ClosedSplashScreen();
        void Switch2StatusPage();
        void Switch2Einstellung();
        void Switch2MeinSpeedport();
        void Switch2NetworkOverview();
        void Switch2Security();
        void Switch2Feedback();
        /// <summary>
        /// Start receives the ModelMain instance and whether the app was autostarted; Stop takes no
        /// arguments.
        /// </summary>
        void Start(ModelMain modelMain, bool appWasAutostarted);
        void Stop();
        void WrongPage(PageIDApp currentPageId, PageIDApp InsteadOfPageid);
        PageIDApp GetCurrentPage();
    }

    public interface IVisualStateNetworkOverview
    {
        bool IsListViewActive { get; set; }
    }
}
