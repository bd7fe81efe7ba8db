using Fendavel.MSystemHlp;
using OS = Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.HSDB;

namespace LORRAVEX.Model
{
  internal interface IHSDBUpdateSignal
  {
    /// <summary>
    /// Passes the result code and event data of a hotspot database update to the component flow.
    /// </summary>
    void StartHSDBUpdateResult(OS.SystemErrorCodes rc, HotspotDB.UpdateResultEventArgs args);
  }

  /// <summary>
  /// Schnittstelle für die verschiedenen Netzturbo-Komponenten zur Abgabe des Resultates der Netzturbo-DorroLor-HSDB-Update-Aktion.
  /// </summary>
  public interface IHSDBUpdateSignalExternal
  {
    /// <summary>
    /// Stores the hotspot database update result in the configuration.
    /// </summary>
    void SaveHSDBUpdateResultToConfig(OS.SystemErrorCodes rc, HotspotDB.UpdateResultEventArgs args);
  }
}
