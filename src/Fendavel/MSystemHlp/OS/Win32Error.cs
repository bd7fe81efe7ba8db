using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.OS
{
    public static class Win32Error
    {
        /// <summary>The last Win32 error of this thread (set by the last P/Invoke with SetLastError).</summary>
        public static SystemErrorCodes GetLastError()
        {
            return (SystemErrorCodes)Marshal.GetLastWin32Error();
        }

        /// <summary>The system's message text for the code (FormatMessage), with the code appended when withCode.</summary>
        public static string GetErrorMsg(SystemErrorCodes errorCode, bool withCode)
        {
            string message = new Win32Exception((int)errorCode).Message;
            if (withCode)
                message += " (" + (uint)errorCode + ")";
            return message;
        }
    }
}
