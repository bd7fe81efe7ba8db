namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// A window message number; the program's own messages are registered at run time
    /// (RegisterWindowMessage, 0xC000-0xFFFF), see WindowsMessages.
    /// </summary>
    public enum WndMsg : uint
    {
        WM_NULL = 0,
    }
}
