/*
 * Kinds of device the wizard can update; unknown is the enum's default value.
 */
namespace WizFWUpdateNS.Shared.Model
{
  public enum UpdateableDeviceTypes
  {
    unknown,
    Homeplug,
    Repeater,
  }
}
