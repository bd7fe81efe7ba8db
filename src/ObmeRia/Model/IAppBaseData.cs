namespace ObmeRia.Model
{
    /// <summary>
    /// Setup and version data of the installed program, read from its ini file by the main program.
    /// </summary>
    public interface IAppBaseData
    {
        string Version { get; }
        string Title { get; }
        string Company { get; }
        string Date { get; }
        string Time { get; }
        string SupportDir { get; }
        string UnInstallLink { get; }
        string CmdLine { get; }
        string ProductCode { get; }
        string RevisionCode { get; }
        string Language { get; }
        string EngineCache { get; }
        bool? Silent { get; }
        bool? Upgrade { get; }
        string AssemblyVersion { get; }
        string InstallVersion { get; }
    }
}
