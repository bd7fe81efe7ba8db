/*
 * Shows an error and solution text when flashing firmware onto a home plug adapter fails. On
 * activation, the page sets the wizard button flags to their enum default. It then maps the flash
 * result code from the shared wizard parameter to a message pair in the view model. Not-found,
 * connection, timeout, protocol, firmware version and busy codes get specific texts through
 * SetErrorMessageAndSolution. Null, OFF and unlisted codes get the generic pair, and SUCCESS
 * writes nothing. All other lifecycle overrides pass straight to the shared PageCalledOn hooks.
 */
using MCommon;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using WizFWUpdateNS.Shared.MView;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;

namespace WizFWUpdateNS.PageHomePlugUpdateError
{
  public class VMLPageHomePlugUpdateError : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageHomePlugUpdateError, WizFWUpdateParameter>
  {
    public override void OnInitPage()
    {
      base.OnInitPage();
      PageCalledOnInitPage(this);
    }
    public override bool OnSetActive()
    {
      // default(...) is the flags enum's zero value, so the flags set here are whatever that enum
      // assigns to zero.
      _PM.SetWizardButtons(default(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags));
      // The message is written before PageCalledOnSetActive, whose return value becomes this
      // method's result.
      SetErrorMessage(param.FlashResultCode);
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

    private void SetErrorMessage(FlashResultCodes? errorCode)
    {
      // A missing flash result gives the generic pair and skips the switch.
      if (errorCode == null)
      {
        SetGenericErrorMessage();
        return;
      }

      // errorCode is known to be non-null here, so each case compares its value. For example,
      // TIMEOUT falls through with NOT_FOUND and CONNECTION to the adapter-not-found text.
      switch (errorCode)
      {
        // just in case we get OFF back
        case FlashResultCodes.OFF:
          SetGenericErrorMessage();
          break;
        // NOT_FOUND, CONNECTION, TIMEOUT
        case FlashResultCodes.NOT_FOUND:
        case FlashResultCodes.CONNECTION:
        case FlashResultCodes.TIMEOUT:
          vm.SetErrorMessageAndSolution("Der Speedport Powerline Adapter wurde nicht mehr gefunden.", "Stellen Sie sicher, dass der Adapter mit dem Strom und dem Netzwerk verbunden ist.");
          break;
        // PROTOCOL
        case FlashResultCodes.PROTOCOL:
          vm.SetErrorMessageAndSolution(
                  "Die Datenübertragung zum Speedport Powerline Adapter ist gestört.",
                  "Stellen Sie sicher, dass der Adapter mit dem Strom und dem Netzwerk verbunden ist.");
          break;
        // FIRMWARE_VERSION
        case FlashResultCodes.FIRMWARE_VERSION:
          vm.SetErrorMessageAndSolution(
                  "Die Firmwareversion ist nicht kompatibel.",
                  "Starten Sie den Online Manager neu und versuchen Sie es erneut.");
          break;
        // BUSY
        case FlashResultCodes.BUSY:
          vm.SetErrorMessageAndSolution(
                  "Der Speedport Powerline Adapter wird gerade von einem anderen Computer aktualisiert.",
                  "Warten Sie bis dieser Updatevorgang abgeschlossen wurde.");
          break;
        // Nothing is written here, so both texts keep their earlier values; on a first activation
        // these are the "ERROR" and "SOLUTION" values from the view model constructor.
        case FlashResultCodes.SUCCESS:
          // should not happen
          break;
        default:
          SetGenericErrorMessage();
          break;
      }
    }

    /// <summary>
    /// Writes the generic pair straight into the two view model values; the effect is the same as
    /// calling SetErrorMessageAndSolution.
    /// </summary>
    private void SetGenericErrorMessage()
    {
      vm.FWFlashError.Value = "Es ist ein Fehler aufgetreten.";
      vm.FWFlashSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
    }
  }

  /// <summary>
  /// View model of the page, holding the flash error and solution texts that the page logic fills.
  /// </summary>
  public class VMPageHomePlugUpdateError : ObmeRia.MView.BaseClasses.VMPageBase
  {
    public VMLPageHomePlugUpdateError vml { get { return GetVML<VMLPageHomePlugUpdateError>(); } }

    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWFlashError { get; set; }
    public ObmeRia.MView.DatabindingHelper.MViewType<string> FWFlashSolution { get; set; }

    public VMPageHomePlugUpdateError()
    {
      // These texts stay visible if SetErrorMessage leaves them unchanged, as it does for SUCCESS.
      FWFlashError = new ObmeRia.MView.DatabindingHelper.MViewType<string>("ERROR");
      FWFlashSolution = new ObmeRia.MView.DatabindingHelper.MViewType<string>("SOLUTION");
      bool Designtime = ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime;
    }

    /// <summary>
    /// Every specific case in SetErrorMessage uses this to set the error and solution together.
    /// </summary>
    internal void SetErrorMessageAndSolution(string error, string solution)
    {
      FWFlashError.Value = error;
      FWFlashSolution.Value = solution;
    }
  }
}
