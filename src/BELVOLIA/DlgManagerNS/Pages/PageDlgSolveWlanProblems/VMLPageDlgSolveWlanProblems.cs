/*
 * Page logic for the WLAN problem dialog. Each time the page becomes active it queries WLAN API
 * availability, turns on the matching help links or start-service button in the view model, and
 * shows a notice when none applies. The command handlers, reached through
 * VMPageDlgSolveWlanProblems, either open a support page in the default browser or start the
 * system WLAN service on a background worker behind a progress dialog. On success the handler
 * closes the dialog window. The service name and the success flag are fields shared between the UI
 * code and the worker.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using DlgMisc;


namespace DlgManagerNS.Pages.PageDlgSolveWlanProblems
{
  //****************************
  //****************************    VML
  //****************************

  //*****************************************************************************
  // Logic VML
  public partial class VMLPageDlgSolveWlanProblems : VMLPageBase
  {
    /// <summary>
    /// Result of the last availability check done in OnSetActive.
    /// </summary>
    private bool _HaveProblem;
    /// <summary>
    /// First set by the worker, then overwritten on the UI side with ServiceControl.IsRunning after
    /// RunWorkerThread returns.
    /// </summary>
    private bool _StartStopServiceDone;
    /// <summary>
    /// Chosen before the worker starts, so the worker always reads a name picked for the current
    /// system.
    /// </summary>
    private string _StartStopServiceServiceName;

    public DlgSolveWlanProblemsParameter param { get { return GetParam<DlgSolveWlanProblemsParameter>(); } }
    public VMPageDlgSolveWlanProblems    vm    { get { return GetVM<   VMPageDlgSolveWlanProblems   >(); } }


    internal void BindingCMDLinkWlanSuppKB918997_Executed()
    {
      string url = "http://support.microsoft.com/kb/918997";
      bool newWindow = true;
      Browser.StartDefaultBrowser(url, newWindow);
    }

    internal void BindingCMDLinkWPA2FixKB917021_Executed()
    {
      string url = "http://support.microsoft.com/kb/917021";
      bool newWindow = true;
      Browser.StartDefaultBrowser(url, newWindow);
    }

    internal void BindingCMDStartWZCService_Executed()
    {
      _StartStopServiceServiceName = null;
      // Windows XP uses the WZCSVC service; every other system uses Wlansvc.
      if (OSInfo.IsOSWinXP())
      {
        _StartStopServiceServiceName = "WZCSVC";
      }
      else
      {
        _StartStopServiceServiceName = "Wlansvc";
      }
      _StartStopServiceDone = false;

      // A service whose start type is disabled is not started at all: the user gets an error box
      // and the method returns before any progress dialog appears.
      if (ServiceControl.IsDisabled(_StartStopServiceServiceName))
      {
        string msg = string.Format("Der Windows eigene WLAN Dienst kann nicht direkt gestartet werden, da der Starttyp auf „deaktiviert“ eingestellt ist.\n\nWenn Sie ein alternatives WLAN Programm benutzen, prüfen Sie dort in den Einstellungen, wie Sie die „Microsoft WLAN“ Steuerung wieder aktivieren können.");
        MessageBox.Show(this.SafeOwner(), "Online Manager", msg, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }

      DlgTProgress dlgProgress = new DlgTProgress();
      HelperWindow.SetWndOwnerSafe(dlgProgress, this.SafeOwner());
      dlgProgress.DialogText = "Der Windows eigene WLAN Dienst wird gestartet.";
      // Cancelling is switched off for the progress dialog while the service is being started.
      dlgProgress.CancelAllowed = false;
      DlgProgressSettings settings = new DlgProgressSettings();
      dlgProgress.RunWorkerThread(settings, new DoWorkEventHandler(DlgProgressWorkerThreadStarStopService));

      // Success is decided here by a fresh IsRunning check rather than by the worker's flag. A
      // service still only pending at this point is reported as not started, and the window stays
      // open.
      _StartStopServiceDone = ServiceControl.IsRunning(_StartStopServiceServiceName);
      if (!_StartStopServiceDone)
      {
        string msgErr = string.Format("Der Windows eigene WLAN Dienst konnte nicht gestartet werden.");
        MessageBox.Show(this.SafeOwner(), "Online Manager", msgErr, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      // Only a running service closes the whole dialog window, reached through the manager's wnd.
      _PM.wnd.Close();
    }

    private void DlgProgressWorkerThreadStarStopService(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker worker = (BackgroundWorker)sender;
      DlgProgressSettings settings = (DlgProgressSettings)e.Argument;

      // A false return is not final. If the start is pending, the worker still counts it as
      // progress, and only then does it wait up to 30 seconds for the Running state.
      _StartStopServiceDone = ServiceControl.StartStopService(_StartStopServiceServiceName, true);
      if (!_StartStopServiceDone)
      {
        _StartStopServiceDone = ServiceControl.IsStartPending(_StartStopServiceServiceName);
      }
      if (_StartStopServiceDone)
      {
        ServiceControl.WaitForStatusRunning(_StartStopServiceServiceName, new TimeSpan(0, 0, 30));
      }
    }

    private bool Check_SolveWlanProblemVisibility()
    {
      bool haveProblem = false;
      // Only sets links to Visible; nothing in this class collapses them again. For example,
      // WlanApiMissing shows both support links, WPA2FixMissing shows only the WPA2 link,
      // ServiceNotRunning shows the start button, and any other value shows nothing and returns
      // false.
      switch (WlanApiHelper.WlanIsApiAvailable())
      {
        case WlanApiAvailability.WlanApiMissing:
          vm.CMDLinkWlanSuppKB918997Visibility.Value = Visibility.Visible;
          vm.CMDLinkWPA2FixKB917021Visibility.Value = Visibility.Visible;
          haveProblem = true;
          break;
        case WlanApiAvailability.WPA2FixMissing:
          vm.CMDLinkWPA2FixKB917021Visibility.Value = Visibility.Visible;
          haveProblem = true;
          break;
        case WlanApiAvailability.ServiceNotRunning:
          vm.CMDStartWZCServiceVisibility.Value = Visibility.Visible;
          haveProblem = true;
          break;
        default:
          break;
      }
      return haveProblem;
    }


    public override void OnInitPage()
    {
      base.OnInitPage();
      this.PageCalledOnInitPage(this); 
    }
    public override bool OnSetActive() 
    {
      // Rechecked on every activation. When no case applies the user sees a notice, but activation
      // still goes ahead with whatever PageCalledOnSetActive returns.
      _HaveProblem = Check_SolveWlanProblemVisibility();
      if (!_HaveProblem)
      {
        string msg = string.Format("Es sind keine Problemlösungsvorschläge vorhanden.");
        MessageBox.Show(this.SafeOwner(), "Online Manager", msg, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      return this.PageCalledOnSetActive(this);
    }
    public override void OnShowPage() 
    {
      this.PageCalledOnShowPage(this);
    }
    public override bool OnKillActive() 
    {
      return this.PageCalledOnKillActive(this); 
    }
    public override void OnHidePage() 
    {
      this.PageCalledOnHidePage(this);
    }
    public override void OnCleanupPage() 
    {
      this.PageCalledOnCleanupPage(this);
    }
    public override bool OnQueryIsModified() 
    {
      return this.PageCalledOnQueryIsModified(this); 
    }
    public override bool OnQueryCancel() 
    {
      return this.PageCalledOnQueryCancel(this); 
    }
    public override void OnCancel() 
    {
      this.PageCalledOnCancel(this);
    }
    public override bool OnApply() 
    {
      return this.PageCalledOnApply(this); 
    }
    //OK Button
    public override void OnOK() 
    {
      this.PageCalledOnOK(this);
    }
    //Next Button
    public override bool OnNext()
    {
      return this.PageCalledOnNext(this); 
    }
    //Back Button
    public override bool OnBack() 
    {
      return this.PageCalledOnBack(this); 
    }
    //Fertig Button
    public override bool OnFinish() 
    {
      return this.PageCalledOnFinish(this);
    }

  }//public partial class VMLPageDlgSolveWlanProblems i.e. Logic part of the MVVM model
}//namespace
