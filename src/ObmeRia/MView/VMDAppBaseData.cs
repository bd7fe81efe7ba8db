/*
 * Holds a view-side copy of application base data. FillBaseData copies sixteen values from a model
 * IAppBaseData, Clone makes a separate instance with the same values, and the two IVMDEquals
 * members compare two instances field by field. The setters are private, so values change only
 * through FillBaseData or the object initializer inside Clone. GetInstallVersionDecimal turns the
 * InstallVersion text into a number, and ToString joins every value into a single line.
 */
namespace ObmeRia.MView
{
  #region Using directives
  using System;
  using System.Text;
  using System.Reflection;
  using System.Globalization;

  using MViewIf = ObmeRia.View.Interfaces;
  using MModelIf = ObmeRia.Model;
  #endregion


  public class VMDAppBaseData : MViewIf.IVMDEquals
  {
    #region Properties


    public string Version         { get; private set; }
    public string Title           { get; private set; }
    public string Company         { get; private set; }
    public string Date            { get; private set; }
    public string Time            { get; private set; }
    public string SupportDir      { get; private set; }
    public string UnInstallLink   { get; private set; }
    
    public string CmdLine         { get; private set; }
    public string ProductCode     { get; private set; }
    public string RevisionCode    { get; private set; }
    public string Language        { get; private set; }
    public string EngineCache     { get; private set; }
    /// <summary>
    /// Nullable, so null stays distinct from false here and in the equality checks, where null and
    /// false count as different.
    /// </summary>
    public bool? Silent           { get; private set; }
    public bool? Upgrade          { get; private set; }
    public string AssemblyVersion { get; private set; }
    public string InstallVersion  { get; private set; }


    public decimal GetInstallVersionDecimal()
    {
      // Parsing uses the invariant culture, so "1.5" reads as 1.5 on any system locale; a third
      // part is left out, so "1.2.3" reads as 1.2. A null InstallVersion throws
      // ArgumentNullException and a non-numeric one throws FormatException.
      string version = InstallVersion;
      // Finds the second dot by searching from just past the first. For "1.2.3" the first dot is
      // at index 1, the search from 2 finds index 3, and Substring(0, 3) gives "1.2". Without any
      // dot, IndexOf returns -1, the search starts at 0 and also finds none, so the text stays
      // whole.
      int second = version == null ? -1 : version.IndexOf('.', version.IndexOf('.') + 1);
      if (second >= 0)
        version = version.Substring(0, second);
      return decimal.Parse(version, NumberFormatInfo.InvariantInfo);
    }


    /// <summary>
    /// Returns Upgrade as it is, null included, so callers must handle the unknown case.
    /// </summary>
    public bool? WasApplicationUpgraded {
      get { return this.Upgrade; }
    }
    #endregion Properties

    public VMDAppBaseData()
    {
    }

    public VMDAppBaseData Clone()
    {
      // Strings are immutable and bool? is a value type, so copying each property gives a copy
      // whose values cannot change through the source.
      return new VMDAppBaseData {
        Version = this.Version,
        Title = this.Title,
        Company = this.Company,
        Date = this.Date,
        Time = this.Time,
        SupportDir = this.SupportDir,
        UnInstallLink = this.UnInstallLink,
        CmdLine = this.CmdLine,
        ProductCode = this.ProductCode,
        RevisionCode = this.RevisionCode,
        Language = this.Language,
        EngineCache = this.EngineCache,
        Silent = this.Silent,
        Upgrade =this.Upgrade,
        AssemblyVersion = this.AssemblyVersion,
        InstallVersion = this.InstallVersion
      };
    }

    /// <summary>
    /// Overwrites all sixteen properties from the model, nulls included; a null appBase throws
    /// NullReferenceException on the first read.
    /// </summary>
    public void FillBaseData(MModelIf.IAppBaseData appBase) {
      Version        = appBase.Version;
      Title          = appBase.Title;
      Company        = appBase.Company;
      Date           = appBase.Date;
      Time           = appBase.Time;
      SupportDir     = appBase.SupportDir;
      UnInstallLink  = appBase.UnInstallLink;

      CmdLine        = appBase.CmdLine;
      ProductCode    = appBase.ProductCode;
      RevisionCode   = appBase.RevisionCode;
      Language       = appBase.Language;
      EngineCache    = appBase.EngineCache;
      Silent         = appBase.Silent;
      Upgrade        = appBase.Upgrade;
      AssemblyVersion = appBase.AssemblyVersion;
      InstallVersion = appBase.InstallVersion;
    }



    /// <summary>
    /// Explicit interface implementation, so it can only be called through an IVMDEquals reference.
    /// An argument of another IVMDEquals type returns false rather than throwing.
    /// </summary>
    bool MViewIf.IVMDEquals.VMDEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDAppBaseData;
      if (data == null) { return false; }

      // String != compares contents ordinally, so two null values count as equal and differences
      // in case count as a mismatch.
      if (this.Version != data.Version) { return false; }
      if (this.Title != data.Title) { return false; }
      if (this.Company != data.Company) { return false; }
      if (this.Date != data.Date) { return false; }
      if (this.Time != data.Time) { return false; }
      if (this.SupportDir != data.SupportDir) { return false; }
      if (this.UnInstallLink != data.UnInstallLink) { return false; }

      if (this.CmdLine != data.CmdLine) { return false; }
      if (this.ProductCode != data.ProductCode) { return false; }
      if (this.RevisionCode != data.RevisionCode) { return false; }
      if (this.Language != data.Language) { return false; }
      if (this.EngineCache != data.EngineCache) { return false; }
      // Lifted comparison on bool?: null equals null, but null differs from both true and false.
      if (this.Silent != data.Silent) { return false; }
      if (this.Upgrade != data.Upgrade) { return false; }
      if (this.AssemblyVersion != data.AssemblyVersion) { return false; }
      if (this.InstallVersion != data.InstallVersion) { return false; }

      return true;
    }


    /// <summary>
    /// Checks the same sixteen properties as VMDEquals, so the two methods give the same answer for
    /// any pair.
    /// </summary>
    bool MViewIf.IVMDEquals.VMDViewRelevantEquals(MViewIf.IVMDEquals obj)
    {
      if (obj == null) { return false; }
      var data = obj as VMDAppBaseData;
      if (data == null) { return false; }

      if (this.Version != data.Version) { return false; }
      if (this.Title != data.Title) { return false; }
      if (this.Company != data.Company) { return false; }
      if (this.Date != data.Date) { return false; }
      if (this.Time != data.Time) { return false; }
      if (this.SupportDir != data.SupportDir) { return false; }
      if (this.UnInstallLink != data.UnInstallLink) { return false; }

      if (this.CmdLine != data.CmdLine) { return false; }
      if (this.ProductCode != data.ProductCode) { return false; }
      if (this.RevisionCode != data.RevisionCode) { return false; }
      if (this.Language != data.Language) { return false; }
      if (this.EngineCache != data.EngineCache) { return false; }
      if (this.Silent != data.Silent) { return false; }
      if (this.Upgrade != data.Upgrade) { return false; }
      if (this.AssemblyVersion != data.AssemblyVersion) { return false; }
      if (this.InstallVersion != data.InstallVersion) { return false; }

      return true;
    }

    
    /// <summary>
    /// Output comes in three groups: title, version, company, date_time and support directory; then
    /// uninstall link, command line, codes, language and engine cache; then the flags and the two
    /// version strings. A null nullable flag prints as empty text after "S:" or "U:".
    /// </summary>
    public override string ToString()
    {
      StringBuilder bld = new StringBuilder();
      bld.AppendFormat("{0} <{1}> {2} {3}_{4} <{5}> ",
                       this.Title, this.Version, this.Company, this.Date, this.Time, this.SupportDir);
      bld.AppendFormat("{0} <{1}> {2} {3}_{4} <{5}>",
                       this.UnInstallLink, this.CmdLine, this.ProductCode, this.RevisionCode, this.Language, this.EngineCache);
      bld.AppendFormat("S:{0} U:{1} ass:{2} <{3}>",
                       this.Silent, this.Upgrade, this.AssemblyVersion, this.InstallVersion);
      return bld.ToString();
    }
  }
}
