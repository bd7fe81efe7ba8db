/*
 * Picks the error and solution text shown when a home plug firmware download fails. On activation,
 * OnSetActive switches off the wizard buttons, shows the previous bottom button labelled as a
 * retry, and reads the download error information from the shared wizard parameter.
 * SetErrorMessage maps that information to one of four message pairs, and those pairs are written
 * into the two bound strings of the view model. The result code is read before the exception code.
 * A null parameter, an unlisted enum value or a missing code falls back to the generic pair. Next
 * jumps to the home plug info page; every other lifecycle override goes straight to its shared
 * PageCalledOn hook.
 */
using MCommon;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;

namespace WizFWUpdateNS.PageHomePlugDownloadError
{
  /// <summary>
  /// Page logic tied to VMPageHomePlugDownloadError as its view model (reached through vm) and
  /// WizFWUpdateParameter as the wizard parameter (reached through param).
  /// </summary>
  public class VMLPageHomePlugDownloadError : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageHomePlugDownloadError, WizFWUpdateParameter>
  {
    public override void OnInitPage()
    {
      base.OnInitPage();
      PageCalledOnInitPage(this);
    }
    public override bool OnSetActive()
    {
      // With every wizard button off, the retry button set up on the next line is the navigation
      // control this method adds.
      _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
      _PM.OnRealizeBottomButton(NavigBottomBtnID.NavPrev, new ObmeRia.MView.Helper.NavigBottomParameter("Erneut Versuchen", Visibility.Visible, true, true, false));
      // The texts are written before PageCalledOnSetActive runs, so the view model already holds
      // this error's message when that hook is called; the hook's return value becomes this
      // method's result.
      SetErrorMessage(param.FWDownloadErrorInformation);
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
      // Skips PageCalledOnNext and activates the home plug info page directly, passing the two
      // flags as they stand.
      return _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugInfo, false, true);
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
    /// The result code wins over the exception code. Every branch of the first switch but
    /// NO_INTIZIALIZED returns, so the second switch runs only when no usable result code is present.
    /// </summary>
    private void SetErrorMessage(FWDownloadErrorInformation fWDownloadErrorInformation)
    {
      // With no error information there is nothing to classify, so the generic pair is shown at
      // once.
      if (fWDownloadErrorInformation == null)
      {
        SetGenericErrorMessage();
        return;
      }

      // Worked case: result code BEGIN with exception ArgumentNull shows the remote pair, because
      // the first switch returns before the exception code is read.
      if (fWDownloadErrorInformation.DownloadResultCode.HasValue)
        switch (fWDownloadErrorInformation.DownloadResultCode.Value)
        {
          case DownloadResultCode.NO_INTIZIALIZED:
            // An uninitialised result code carries no information, so the exception code below
            // decides the message.
            break;
          // Result codes fall into three groups: OPEN and unlisted values give the generic pair,
          // BEGIN, DATA and END give the remote pair, and EXTRACT, BEGIN_SINGLE and END_SINGLE
          // give the local pair.
          case DownloadResultCode.OPEN:
            SetGenericErrorMessage();
            return;
          case DownloadResultCode.BEGIN:
            SetRemoteErrorMessage();
            return;
          case DownloadResultCode.DATA:
            SetRemoteErrorMessage();
            return;
          case DownloadResultCode.END:
            SetRemoteErrorMessage();
            return;
          case DownloadResultCode.EXTRACT:
            SetLocalErrorMessage();
            return;
          case DownloadResultCode.BEGIN_SINGLE:
            SetLocalErrorMessage();
            return;
          case DownloadResultCode.END_SINGLE:
            SetLocalErrorMessage();
            return;
          default:
            SetGenericErrorMessage();
            return;
        }

      // Worked case: result code NO_INTIZIALIZED with exception IO reaches this point and shows
      // the local pair. If the exception code has no value either, the final generic call runs.
      if (fWDownloadErrorInformation.DownloadExceptions.HasValue)
        switch (fWDownloadErrorInformation.DownloadExceptions.Value)
        {
          // Path, directory, IO, access and NotSupported exceptions give the local pair, the two
          // argument exceptions give the internal pair, and GenerellException and unlisted values
          // give the generic pair.
          case DownloadExceptions.PathTooLong:
            SetLocalErrorMessage();
            return;
          case DownloadExceptions.DirectoryNotFound:
            SetLocalErrorMessage();
            return;
          case DownloadExceptions.IO:
            SetLocalErrorMessage();
            return;
          case DownloadExceptions.UnauthorizedAccess:
            SetLocalErrorMessage();
            return;
          case DownloadExceptions.ArgumentNull:
            SetInternalErrorMessage();
            return;
          case DownloadExceptions.Argument:
            SetInternalErrorMessage();
            return;
          case DownloadExceptions.NotSupported:
            SetLocalErrorMessage();
            return;
          case DownloadExceptions.GenerellException:
            SetGenericErrorMessage();
            return;
          default:
            SetGenericErrorMessage();
            return;
        }


      // Reached when neither code tells the failure.
      SetGenericErrorMessage();
    }

    /// <summary>
    /// Remote pair: says the firmware could not be downloaded and asks the user to keep the
    /// internet connection up and retry.
    /// </summary>
    private void SetRemoteErrorMessage()
    {
      vm.FWDownloadError.Value = "Die Firmware konnte nicht heruntergeladen werden.";
      vm.FWDownloadErrorSolution.Value = "Bitte stellen Sie sicher, dass die Internetverbindung während des Download-Vorgangs nicht getrennt wird und versuchen Sie es erneut.";
    }

    /// <summary>
    /// Local pair: reports a failure while handling the update file and advises a Windows restart
    /// and an Online Manager update.
    /// </summary>
    private void SetLocalErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein Fehler bei der Bearbeitung der Updatedatei aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";

    }

    /// <summary>
    /// Internal pair: same restart and update advice as the local pair, but the error line reports
    /// an internal program fault.
    /// </summary>
    private void SetInternalErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein interner Programmfehler aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
    }

    /// <summary>
    /// Generic pair: combines the connection advice of the remote pair with the restart and update
    /// advice, so it covers every cause.
    /// </summary>
    private void SetGenericErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein Fehler aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Bitte stellen Sie sicher, dass die Internetverbindung während des Download-Vorgangs nicht getrennt wird. Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
    }
  }

  /// <summary>
  /// View model of the page: it holds the error and solution texts as MViewType&lt;string&gt;
  /// values that the page logic overwrites.
  /// </summary>
  public class VMPageHomePlugDownloadError : ObmeRia.MView.BaseClasses.VMPageBase
  {
    public VMLPageHomePlugDownloadError vml { get { return GetVML<VMLPageHomePlugDownloadError>(); } }

    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWDownloadError { get; set; }
    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWDownloadErrorSolution { get; set; }

    public VMPageHomePlugDownloadError()
    {
      // "ERROR" and "SOLUTION" are the texts held until SetErrorMessage overwrites them on
      // activation.
      FWDownloadError = new ObmeRia.MView.DatabindingHelper.MViewType<string>("ERROR");
      FWDownloadErrorSolution = new ObmeRia.MView.DatabindingHelper.MViewType<string>("SOLUTION");
      bool Designtime = ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime;
    }

    /// <summary>
    /// Sets both texts in one call, so an error line never stands beside an old solution line.
    /// </summary>
    internal void SetErrorMessageAndSolution(string error, string solution)
    {
      FWDownloadError.Value = error;
      FWDownloadErrorSolution.Value = solution;
    }
  }
}
