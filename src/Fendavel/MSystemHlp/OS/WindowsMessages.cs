using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>The window messages the program exchanges with its other processes (the deskband).</summary>
    public static class WindowsMessages
    {
        /// <summary>Name of the message the deskband sends when it is shown and wants to talk to the program.</summary>
        public const string NMDeskbandHelloMessageName = "NMDeskbandHelloMessage";

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        /// <summary>Registers the deskband's hello message; msg gets its number.</summary>
        public static SystemErrorCodes RegisterNMDeskbandHelloMessage(ref WndMsg msg)
        {
            uint id = RegisterWindowMessage(NMDeskbandHelloMessageName);
            if (id == 0)
                return (SystemErrorCodes)Marshal.GetLastWin32Error();
            msg = (WndMsg)id;
            return SystemErrorCodes.ERROR_SUCCESS;
        }
    }
}
