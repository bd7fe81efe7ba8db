/*
 * Repeater update outcome, which adds a preparation failure before the download and update
 * failures.
 */
namespace WizFWUpdateNS.PageRepeaterInfo
{
  enum UpdateProcesResult
  {
    PrepareError = 0,
    DownloadError = 1,
    UpdateError = 2,
    Success = 3,
  }
}
