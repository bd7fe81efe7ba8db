/*
 * Holds the view-side state of an application update check. The constructor starts in
 * ApplicationUpdateSessionState.None, FillUpdateSessionState changes only the session state, and
 * FillFromUpdateCheck sets the error code and the update details from a check result. Clone and
 * the two equality members cover all six properties.
 */
namespace ObmeRia.MView
{
  #region  Using directives

  using MViewIf = ObmeRia.View.Interfaces;
  using MModelIf = ObmeRia.Model;

  using SysUpify = Fendavel.MSystemHlp.NMUpdate;
  using SysOs = Fendavel.MSystemHlp.OS;

  #endregion

  public class VMDApplicationUpdate : MViewIf.IVMDEquals
  {
    #region   Properties

    public ApplicationUpdateSessionState UpdateSessionState { get; private set; }
    public SysOs.SystemErrorCodes ErrorCode { get; private set; }
    public bool UpdateAvailable { get; private set; }
    public string UpdateVersion { get; private set; }
    public string Description { get; private set; }
    public string ReleaseDate { get; private set; }
    #endregion Properties


    public VMDApplicationUpdate()
    {
      this.UpdateSessionState = ApplicationUpdateSessionState.None;
    }


    public VMDApplicationUpdate Clone()
    {
      return new VMDApplicationUpdate {
        UpdateSessionState = this.UpdateSessionState,
        ErrorCode = this.ErrorCode,
        UpdateAvailable = this.UpdateAvailable,
        UpdateVersion = this.UpdateVersion,
        Description = this.Description,
        ReleaseDate = this.ReleaseDate
      };
    }


    public void FillUpdateSessionState(ApplicationUpdateSessionState bInProgress)
    {
      this.UpdateSessionState = bInProgress;
    }


    /// <summary>
    /// Clears the update fields first, so values left over from an earlier check do not survive a
    /// failed one. Details are copied only when errorCode is Success and updatedata is not null.
    /// When errorCode is not Success, ErrorCode holds that code, UpdateAvailable is false and the
    /// three texts are null.
    /// </summary>
    public void FillFromUpdateCheck(SysOs.SystemErrorCodes errorCode, SysUpify.UpdatesIni updatedata) 
    {
      this.ErrorCode = errorCode;
      this.UpdateAvailable = false;
      this.UpdateVersion = null;
      this.Description = null;
      this.ReleaseDate = null;

      if (errorCode == SysOs.SystemErrorCodes.Success && updatedata != null)
      {
        this.UpdateAvailable = updatedata.UpdateAvailable;
        // Version, description and release date are taken only when an update is reported, so they
        // stay null when UpdateAvailable is false.
        if (updatedata.UpdateAvailable)
        {
          this.UpdateVersion = updatedata.OnlineManagerUpdateVersion;
          this.Description = updatedata.Description;
          this.ReleaseDate = updatedata.ReleaseDate;
        }
      }
    }


    /// <summary>
    /// Returns false for null or for another IVMDEquals type; otherwise all six properties must
    /// match, with strings compared by content.
    /// </summary>
    public bool VMDEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDApplicationUpdate;
      if (data == null) { return false; }

      if (this.UpdateSessionState != data.UpdateSessionState) { return false; }
      if (this.ErrorCode != data.ErrorCode) { return false; }
      if (this.UpdateAvailable != data.UpdateAvailable) { return false; }
      if (this.UpdateVersion != data.UpdateVersion) { return false; }
      if (this.Description != data.Description) { return false; }
      if (this.ReleaseDate != data.ReleaseDate) { return false; }

      return true;
    }


    /// <summary>
    /// Uses the same six checks as VMDEquals.
    /// </summary>
    public bool VMDViewRelevantEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDApplicationUpdate;
      if (data == null) { return false; }

      if (this.UpdateSessionState != data.UpdateSessionState) { return false; }
      if (this.ErrorCode != data.ErrorCode) { return false; }
      if (this.UpdateAvailable != data.UpdateAvailable) { return false; }
      if (this.UpdateVersion != data.UpdateVersion) { return false; }
      if (this.Description != data.Description) { return false; }
      if (this.ReleaseDate != data.ReleaseDate) { return false; }

      return true;
    }


    /// <summary>
    /// Description is left out; the other five values appear in order.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0}: {1} <{2}> [{3}] <{4}> ", 
                           this.UpdateSessionState, this.UpdateAvailable, this.ErrorCode, this.UpdateVersion, this.ReleaseDate);
    }
  }
}
