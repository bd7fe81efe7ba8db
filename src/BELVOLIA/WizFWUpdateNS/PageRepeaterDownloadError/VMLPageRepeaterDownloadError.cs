/*
 * Picks the error and solution text shown when a repeater firmware download fails. The page works
 * the same way as the home plug download error page. On activation, it turns off the wizard
 * buttons, shows the previous bottom button labelled as a retry, and classifies the download error
 * information from the shared wizard parameter. The resulting message pair goes into the view
 * model's two bound strings, with the result code taking precedence over the exception code. When
 * neither code is set, or the information is null, the generic pair is shown. Next leads to the
 * repeater info page; the remaining lifecycle overrides go to their shared PageCalledOn hooks.
 */
using MCommon;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;

namespace WizFWUpdateNS.PageRepeaterDownloadError
{
  /// <summary>
  /// Page logic tied to VMPageRepeaterDownloadError as its view model and WizFWUpdateParameter as
  /// its wizard parameter.
  /// </summary>
  public class VMLPageRepeaterDownloadError : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageRepeaterDownloadError, WizFWUpdateParameter>
  {
    public override void OnInitPage()
    {
      base.OnInitPage();
      PageCalledOnInitPage(this);
    }
    public override bool OnSetActive()
    {
      // All wizard buttons go off; the retry-labelled previous button from the next line stays as
      // the navigation control.
      _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
      _PM.OnRealizeBottomButton(NavigBottomBtnID.NavPrev, new ObmeRia.MView.Helper.NavigBottomParameter("Erneut Versuchen", Visibility.Visible, true, true, false));
      // Filling the texts before PageCalledOnSetActive means the view model already shows this
      // error when that hook runs.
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
      // Leaves out PageCalledOnNext and activates the repeater info page directly.
      return _PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterInfo, false, true);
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
    /// The result code takes precedence. When it has a value other than NO_INTIZIALIZED, its switch
    /// returns, so the exception code is read only when no usable result code is set.
    /// </summary>
    private void SetErrorMessage(FWDownloadErrorInformation fWDownloadErrorInformation)
    {
      //-> change binding object of view
      // 1. Determine error in download Part from fwdownloadresult

      if (fWDownloadErrorInformation == null)
      {
        // Null error information cannot be classified, so the generic pair is shown and nothing
        // else is read.
        SetGenericErrorMessage();
        return;
      }

      // Worked case: result code END with exception PathTooLong shows the remote pair, since this
      // switch returns before the exception code is looked at.
      if (fWDownloadErrorInformation.DownloadResultCode.HasValue)
        switch (fWDownloadErrorInformation.DownloadResultCode.Value)
        {
          case DownloadResultCode.NO_INTIZIALIZED:
            // An uninitialised result code carries no information, so the exception code below
            // decides the message.
            break;
          // OPEN and unlisted result codes give the generic pair, BEGIN, DATA and END give the
          // remote pair, and EXTRACT, BEGIN_SINGLE and END_SINGLE give the local pair.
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

      // Worked case: result code NO_INTIZIALIZED with exception Argument arrives here and shows
      // the internal pair; without an exception value, the final generic call runs instead.
      if (fWDownloadErrorInformation.DownloadExceptions.HasValue)
        switch (fWDownloadErrorInformation.DownloadExceptions.Value)
        {
          // File-system, access and NotSupported exceptions give the local pair, ArgumentNull and
          // Argument give the internal pair, and GenerellException and unlisted values give the
          // generic pair.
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
    /// Remote pair: the download itself failed, so the solution asks the user to keep the internet
    /// connection up and try again.
    /// </summary>
    private void SetRemoteErrorMessage()
    {
      vm.FWDownloadError.Value = "Die Firmware konnte nicht heruntergeladen werden.";
      vm.FWDownloadErrorSolution.Value = "Bitte stellen Sie sicher, dass die Internetverbindung während des Download-Vorgangs nicht getrennt wird und versuchen Sie es erneut.";
    }

    /// <summary>
    /// Local pair: the update file could not be handled, so the solution advises a Windows restart
    /// and an Online Manager update.
    /// </summary>
    private void SetLocalErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein Fehler bei der Bearbeitung der Updatedatei aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";

    }

    /// <summary>
    /// Internal pair: it shares the solution text of the local pair, and only the error line
    /// differs.
    /// </summary>
    private void SetInternalErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein interner Programmfehler aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
    }

    /// <summary>
    /// Generic pair: its solution joins the connection advice with the restart and update advice,
    /// since the cause is unknown.
    /// </summary>
    private void SetGenericErrorMessage()
    {
      vm.FWDownloadError.Value = "Es ist ein Fehler aufgetreten.";
      vm.FWDownloadErrorSolution.Value = "Bitte stellen Sie sicher, dass die Internetverbindung während des Download-Vorgangs nicht getrennt wird. Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
    }
  }

  /// <summary>
  /// View model of the repeater page, exposing the download error and solution texts that the page
  /// logic overwrites.
  /// </summary>
  public class VMPageRepeaterDownloadError : ObmeRia.MView.BaseClasses.VMPageBase
  {
    public VMLPageRepeaterDownloadError vml { get { return GetVML<VMLPageRepeaterDownloadError>(); } }

    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWDownloadError { get; set; }
    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWDownloadErrorSolution { get; set; }

    public VMPageRepeaterDownloadError()
    {
      // "ERROR" and "SOLUTION" remain until SetErrorMessage writes the classified texts on
      // activation.
      FWDownloadError = new ObmeRia.MView.DatabindingHelper.MViewType<string>("ERROR");
      FWDownloadErrorSolution = new ObmeRia.MView.DatabindingHelper.MViewType<string>("SOLUTION");
      bool Designtime = ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime;
    }

    /// <summary>
    /// Sets error and solution together so the two texts always come from the same message pair.
    /// </summary>
    internal void SetErrorMessageAndSolution(string error, string solution)
    {
      FWDownloadError.Value = error;
      FWDownloadErrorSolution.Value = solution;
    }
  }
}
