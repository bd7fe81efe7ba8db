/*
 * Shows a modal password prompt over an owner window and hands the entered user name, password and
 * save flag back to the caller. Each static Show builds a DlgPassword, whose constructor pairs a
 * fresh DlgPasswordParameter with a DlgManager. SetInformation fills that parameter, Init prepares
 * the manager, and the dialog is shown filling the owner's client area. The results are then read
 * back from the same parameter object, and Cleanup follows. The parameter is the only state shared
 * between this class and the dialog, so every value the caller gets is whatever the dialog left in
 * it.
 */
using System;
using System.Windows;
using DlgManagerNS.Main;
using DlgManagerNS.Pages.PageDlgErrorMessage;
using ObmeRia.MView;
using DlgManagerNS.Pages.PageDlgPassword;
using DlgManagerNS.Shared.Model;

namespace DlgManagerNS
{
  /// <remarks>
  /// Benutzerabfrage auf dem Notification-Term
  /// </remarks>
  public class DlgPassword : DlgStarterBase
  {
    // ============================================================
    #region Singleton ============================================

    #region protected Construnctors =============================

    private DlgPasswordParameter _parameter;

    /// <summary>
    /// Constructor
    /// </summary>
    public DlgPassword(Window owner)
    {
        _parameter = new DlgPasswordParameter();

        // The manager gets the same parameter instance that the ShowDialog variants read Result
        // from afterwards.
        _dlgManager = new DlgManager(owner, _parameter);

    }
    #endregion

    /// <summary>
    /// Returns the manager's Init result; the static Show methods show the dialog only when this is
    /// true.
    /// </summary>
    public bool Init()
    {
        return _dlgManager.Init();
    }

    protected DlgPasswordResult ShowDialog()
    {

        _dlgManager.ShowDialog();
        return _parameter.Result;
    }

    protected DlgPasswordResult ShowDialog(double top, double left, double width, double height)
    {

        _dlgManager.ShowDialog(top, left, width, height);
        return _parameter.Result;
    }

    protected DlgPasswordResult ShowDialogFillingClientAreaOfOwner()
    {
        _dlgManager.ShowDialogFillingClientAreaOfOwner();
        return _parameter.Result;
    }

    /// <summary>
    /// The prompt without a known router: shown as for a router that is no Fritzbox, so without
    /// the user-name field.
    /// </summary>
    public static DlgPasswordResult Show(Window owner, string title, string header, out string user, out string pwd, out bool saveinConfigIfsuccess)
    {
        // Delegates with option INIT, a newly constructed VMDRouter and no wrong user name.
        return Show(owner, title, header, DlgPassword_Option.INIT, new VMDRouter(), null, out user, out pwd, out saveinConfigIfsuccess);
    }

    // --------------------------------------------------------------------------
    // now, realy a blocking call
    public static DlgPasswordResult Show(Window owner, string title, string header, VMDRouter Router, out string user, out string pwd)
    {
        // Outputs are preset so that a failed Init leaves user null, pwd empty and the result
        // None.
        user = null;
            DlgPasswordResult rc = DlgPasswordResult.None;
            
            DlgPassword dlgManag = new DlgPassword(owner);

            // NO_PWD (0) and null are the option and wrong user name the parameter starts with.
            dlgManag.SetInformation(title, header, Router, DlgPassword_Option.NO_PWD, null);

            pwd = String.Empty;
            if (dlgManag.Init())
            {                

                rc = dlgManag.ShowDialogFillingClientAreaOfOwner();
                pwd = dlgManag._parameter.Password;
                user = dlgManag._parameter.Username;

            }

            // Runs whether or not Init succeeded, so the manager is cleaned up on both paths.
            dlgManag.Cleanup();


            return rc;
        }
    // --------------------------------------------------------------------------

      public static DlgPasswordResult Show(Window owner, string title, string header, DlgPassword_Option option, VMDRouter Router, string current_wrong_Username, out string user, out string pwd, out bool saveinConfigIfsuccess)
    {
            user = null;
            DlgPasswordResult rc = DlgPasswordResult.None;

            DlgPassword dlgManag = new DlgPassword(owner);


            dlgManag.SetInformation(title, header, Router, option, current_wrong_Username);

            



            pwd = String.Empty;
            // Stays false unless the dialog ran and set the flag in the parameter.
            saveinConfigIfsuccess = false;

            if (dlgManag.Init())
            {
                rc = dlgManag.ShowDialogFillingClientAreaOfOwner();
                pwd = dlgManag._parameter.Password;
                user = dlgManag._parameter.Username;
                saveinConfigIfsuccess = dlgManag._parameter._saveinConfigIfsuccess;

            }

            dlgManag.Cleanup();
            return rc;
        }

        public void SetInformation(string title, string header, VMDRouter Router,
        DlgPassword_Option option, string current_wrong_Username)
    {
        _parameter._windowTitle = title;
        _parameter.Header = header;
        _parameter.Router = Router;

        _parameter.dlgOption = option;
        _parameter.current_wrong_Username = current_wrong_Username;

    }

    #endregion

        /// <summary>
        /// NO_SAVED_PWD and NO_PWD share the value 0, so they compare equal and a switch cannot
        /// tell them apart.
        /// </summary>
        public enum DlgPassword_Option
    {
      NO_SAVED_PWD = 0,
      NO_PWD = 0,
      WRONG_PWD = 1,
      WRONG_PWD_SPECIAL_CHAR = 2,
      INIT = 3,
      LOADFROMCONFIG = 4,
      CHECK_PWDVERSION_IS_DEFAULT = 5,
      OnlyPwd = 6
    }

  }
}
