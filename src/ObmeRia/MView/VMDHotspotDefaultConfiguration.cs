/*
 * Holds the view-side copy of a default hotspot configuration. FillFromConfig copies five values
 * from the model, the public setters let the view edit them, and Clone and the equality members
 * work on all five. AreDataConnectionValid checks whether login data is present, and ToString
 * hides the password.
 */
namespace ObmeRia.MView
{
  #region Using directives

  using MViewIf = ObmeRia.View.Interfaces;
  using MModelIf = ObmeRia.Model;

  #endregion

  public class VMDHotspotDefaultConfiguration : MViewIf.IVMDEquals
  {

    #region   Properties

    public bool UsingEnabled { get; set; }
    public MModelIf.StandardHotSpots StandardHotSpot { get; set; }
    public string Username { get; set; }
    public string Passwort { get; set; }
    public bool AutoLogin { get; set; }
    #endregion Properties


    public VMDHotspotDefaultConfiguration()
    {
      this.StandardHotSpot = MModelIf.StandardHotSpots.None;
    }

    public VMDHotspotDefaultConfiguration Clone()
    {
      return new VMDHotspotDefaultConfiguration {
        UsingEnabled = this.UsingEnabled,
        StandardHotSpot = this.StandardHotSpot,
        Username = this.Username,
        Passwort = this.Passwort,
        AutoLogin = this.AutoLogin
      };
    }


    /// <summary>
    /// A null data argument throws NullReferenceException on the first read.
    /// </summary>
    public void FillFromConfig(MModelIf.IHotspotDefaultConfiguration data)
    {
      this.UsingEnabled = data.UsingEnabled;
      this.StandardHotSpot = data.StandardHotSpot;
      this.Username = data.Username;
      this.Passwort = data.Passwort;
      this.AutoLogin = data.AutoLogin;
    }



    /// <summary>
    /// True only when UsingEnabled is set and both Username and Passwort are non-empty;
    /// StandardHotSpot and AutoLogin are not checked. For example, enabled with user "a" and an
    /// empty password gives false.
    /// </summary>
    public bool AreDataConnectionValid() {
      return (this.UsingEnabled && (!string.IsNullOrEmpty(this.Username) && !string.IsNullOrEmpty(this.Passwort)));
    }




    #region IVMDEquals

    /// <summary>
    /// Returns false for null or another IVMDEquals type; otherwise all five properties must match,
    /// including the password text.
    /// </summary>
    public bool VMDEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDHotspotDefaultConfiguration;
      if (data == null) { return false; }

      if (this.UsingEnabled != data.UsingEnabled) { return false; }
      if (this.StandardHotSpot != data.StandardHotSpot) { return false; }
      if (this.Username != data.Username) { return false; }
      if (this.Passwort != data.Passwort) { return false; }
      if (this.AutoLogin != data.AutoLogin) { return false; }

      return true;
    }



    /// <summary>
    /// Uses the same five checks as VMDEquals.
    /// </summary>
    public bool VMDViewRelevantEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDHotspotDefaultConfiguration;
      if (data == null) { return false; }

      if (this.UsingEnabled != data.UsingEnabled) { return false; }
      if (this.StandardHotSpot != data.StandardHotSpot) { return false; }
      if (this.Username != data.Username) { return false; }
      if (this.Passwort != data.Passwort) { return false; }
      if (this.AutoLogin != data.AutoLogin) { return false; }

      return true;
    }

    #endregion IVMDEquals


    /// <summary>
    /// The password is shown as "***" when set and as empty text otherwise, so the output never
    /// contains it; the two flags print as "EN" and "AL", or ".." when false.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} <{1}> [{2}] <{3}> {4}", 
                           this.UsingEnabled ? "EN" : "..", this.StandardHotSpot.ToString(),
                           this.Username, string.IsNullOrEmpty(this.Passwort) ? "" : "***", this.AutoLogin ? "AL" : "..");
    }
  }
}
