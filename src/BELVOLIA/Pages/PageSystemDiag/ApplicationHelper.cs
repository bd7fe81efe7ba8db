using System.Diagnostics;
using System.Reflection;

namespace BELVOLIA.Pages.PageSystemDiag
{
    /// <summary>
    /// The program's name and version for the head of the system report.
    /// </summary>
    internal static class ApplicationHelper
    {
        internal static string GetFullVersionString()
        {
            Assembly asm = Assembly.GetEntryAssembly() ?? typeof(ApplicationHelper).Assembly;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(asm.Location);
            return asm.GetName().Name + " " + (info.FileVersion ?? asm.GetName().Version.ToString());
        }
    }
}
