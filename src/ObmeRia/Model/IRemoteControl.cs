/*
 * Declares start mode and state choices, which share 0 and 1 but differ at 2, plus two negative
 * remote-command error codes.
 */
namespace ObmeRia.Model
{
    public enum StartAppMode
    {
        MiniNM = 0,
        MainView = 1,
        LastState = 2
    }
    
    public enum StartAppState
    {
        MiniNM = 0,
        MainView = 1,
        Iconized = 2
    }

    public enum NMRemoteCommandErrorCode
    {
        Error_RemoteCommandNotValid = -100,
        Error_RemoteCommandChannelNotImplemented = -101
    }
}
