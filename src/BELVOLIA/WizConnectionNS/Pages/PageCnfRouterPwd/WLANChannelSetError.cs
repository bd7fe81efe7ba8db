/*
 * Outcomes of setting a WLAN channel, with Success as the zero default.
 */
namespace WizConnectionNS.Pages.PageCnfRouterPwd
{
    public enum WLANChannelSetError
    {
        Success,
        CouldNotReconnectToWlan,
        AbortedBeforeReconnect,
        TRtrAgentError
    };
}
