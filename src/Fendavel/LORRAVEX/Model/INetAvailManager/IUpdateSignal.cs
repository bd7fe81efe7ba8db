/*
 * Receiver for an update check's result code and event arguments.
 */
namespace LORRAVEX.Model.INetAvailManager
{
  public interface IUpdateSignal
  {
    void CheckUpdateResult(Fendavel.MSystemHlp.OS.SystemErrorCodes rc, Fendavel.MSystemHlp.NMUpdate.InstallAware.UpdateCheckResultEventArgs args);
  }
}
