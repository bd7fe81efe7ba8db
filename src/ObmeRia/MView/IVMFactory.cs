using System.Windows;
using ObmeRia.MView.BaseClasses;

namespace ObmeRia.MView
{
    /// <summary>
    /// Creates and keeps the view models of a window's pages, its parameter and its languages.
    /// </summary>
    public interface IVMFactory
    {
        Window GetCurrentWindow();
        Window GetWindow();
        ParameterBase GetParameter();
        object GetVMInstance(int pageID);
        object GetOrCreateVMInstance(int pageID);
        void ReadResourceDLL();
    }
}
