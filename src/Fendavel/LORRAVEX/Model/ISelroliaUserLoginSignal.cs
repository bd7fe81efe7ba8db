/*
 * Types for online service login checks: result delegates, a status enum, a service access
 * contract, and host interfaces for notifications, verification and stored credentials with their
 * last statuses. GetMedienCenterInfo takes a GetMedienCenterInfoSuccessCall and returns a
 * GetMedienCenterInfoAbortCall.
 */
using System;
using Fendavel.MSystemHlp;

namespace LORRAVEX.Model
{
  /// <summary>
  /// Receives the verification status together with the drive info.
  /// </summary>
  public delegate void GetMedienCenterInfoSuccessCall(SELROLIAServicesLoginVerificationStatus succ, WebDAVDriveInfo info);
  public delegate void GetMedienCenterInfoAbortCall();

  [Serializable]
  public enum SELROLIAServicesLoginVerificationStatus
  {
    /// <summary>
    /// Zero is the default, so an unset status reads as Invalid_no_login_data.
    /// </summary>
    Invalid_no_login_data = 0,
    /// <summary>
    /// Implicit numbering runs from NoError at 1 to Invalid_reentrance at 5; the last two are fixed
    /// at 98 and 99.
    /// </summary>
    NoError,
    Invalid_not_verified_yet,
    Invalid_not_booked,
    Invalid_unauthorized_login_data,
    Invalid_reentrance,
    Invalid_connection_error = 98,
    Invalid_unknown_error = 99
  }

  public interface IDTAGServicesAccess
  {
    GetMedienCenterInfoAbortCall GetMedienCenterInfo(string username, string password, GetMedienCenterInfoSuccessCall verifyCallback);
    SELROLIAServicesLoginVerificationStatus verifyMeineDiensteStatus(string Login, string Password);
    SELROLIAServicesLoginVerificationStatus verifyBandbreitenAnalyseDaten(string Login, string Password);
    void HookMedienCenterCheck();
    void UnHookMedienCenterCheck();
    void HookMeineDiensteCheck();
    void UnHookMeineDiensteCheck();
    void HookBandbreitenAnalyseDatenCheck();
    void UnHookBandbreitenAnalyseDatenCheck();
  }
}

namespace LORRAVEX.Model.INetAvailManager
{
  public interface ISelroliaUserLoginSignal
  {
    void ShowSELROLIAServiceAuthFailedUnauthorizedLoginDataNotification();
    void ShowSELROLIAServiceAuthFailedUnauthorizedMeineDiensteNotification();
    void ShowSELROLIAServiceAuthFailedUnauthorizedMedienCenterNotification();
    void ShowSELROLIAServiceAuthFailedUnauthorizedBandbreitenDatenNotification();
    GetMedienCenterInfoAbortCall GetMedienCenterInfo(string username, string password, GetMedienCenterInfoSuccessCall verifyCallback);
    SELROLIAServicesLoginVerificationStatus VerifyMeineDiensteStatus(string username, string password);
    SELROLIAServicesLoginVerificationStatus verifyBandbreitenAnalyseDaten(string Login, string Password);
  }

  /// <summary>
  /// Extends the signal interface with a user name, password and last login status for each of the
  /// three services.
  /// </summary>
  public interface ISelroliaUserLoginConfig : ISelroliaUserLoginSignal
  {
    string MedienCenterUser { get; set; }
    string MedienCenterPassword { get; set; }
    string MeineDiensteUser { get; set; }
    string MeineDienstePassword { get; set; }
    SELROLIAServicesLoginVerificationStatus MedienCenterLoginStatus { get; set; }
    SELROLIAServicesLoginVerificationStatus MeineDiensteLoginStatus { get; set; }
    SELROLIAServicesLoginVerificationStatus BandbreitenAnalyseLoginStatus { get; set; }
    string BandbreitenAnalyseUser { get; set; }
    string BandbreitenAnalysePassword { get; set; }
  }
}
