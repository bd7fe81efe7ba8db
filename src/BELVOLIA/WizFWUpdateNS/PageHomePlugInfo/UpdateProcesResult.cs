/*
 * Outcome of the Homeplug update process: download failure, update failure or success.
 */
namespace WizFWUpdateNS.PageHomePlugInfo
{
  enum UpdateProcesResult
  {
    DownloadError = 0,
    UpdateError = 1,
    Success = 2,
  }
}
