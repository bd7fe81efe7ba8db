/*
 * Enumerations naming component kinds and lifecycle stages; each unknown member is zero, the
 * default value.
 */
namespace LORRAVEX.Model.INetAvailManager
{
  public enum ComponentState
  {
    unknown = 0,
    started,
    finished
  };

  public enum ComponentType
  {
    unknown = 0,
    UsedDorrolor,
    UpdateIni,
    HSDBUpdate,
    PushInfoUpdate,
    FirmwareXml,
    SELROLIAUserLogin,
    BandbreitenLogin
  }
}
