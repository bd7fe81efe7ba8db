/*
 * Receiver for update-ini results that can also activate dependent components.
 */
using Fendavel.MSystemHlp;
using OS = Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.NMUpdate;

namespace LORRAVEX.Model.INetAvailManager
{
  public interface IUpdateIniSignal
  {
    bool UpdateIniData(OS.SystemErrorCodes errorCode, UpdatesIni updatedata);

    void ActivateDependentComponents();
  }
}
