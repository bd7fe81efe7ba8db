
namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    /// <summary>
    /// Represents a (C#) wrapper for an instance of <see cref="LORRAVEX_64_I2_Proxy.TRtrAgent.TRtrAgentClient"/>.
    /// </summary>
    internal interface ITRtrAgentClientWrapper : System.IDisposable
    {
        /// <summary>
        /// Try to check whether the router password is the given password.
        /// </summary>
        /// <param name="routeruser">Router user name (e.g. "speedport")</param>
        /// <param name="routerpwd">Password to check</param>
        /// <param name="router">Actual router. Null if the  router hasn't been determinated yet.</param>
        /// <returns></returns>
        TR64_ReturnValues CheckRouterPWD(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router);

        /// <summary>
        /// Performs a router reboot, wait for the router to be rebooted
        /// and then tries to detect the online state. Can take up to 4 minutes.
        /// </summary>
        /// <param name="routeruser">Router user name</param>
        /// <param name="routerpwd">Router password</param>
        /// <param name="router">Actual router. Null if the  router hasn't been determinated yet.</param>
        /// <returns>"Speedport's" or 'router's' answer</returns>
        TR64_ReturnValues RouterReboot(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router);

        /// <summary>
        /// Try to reconnect the router via CPE and check its online state.
        /// </summary>
        /// <param name="routeruser">Router user name</param>
        /// <param name="routerpwd">Router password</param>
        /// <param name="router">Actual router. Null if the  router hasn't been determinated yet.</param>
        /// <returns>"Speedport's" or 'router's' answer (OnlineAfterReboot or OfflineAfterReboot)</returns>
        TR64_ReturnValues RouterReconnect(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router);

        /// <summary>
        /// Breaks the current operation performed by <see cref="RouterReboot(string, string, ObmeRia.MView.VMDRouter)"/>. The thread 
        /// which waits on the <see cref="RouterReboot(string, string, ObmeRia.MView.VMDRouter)"/> method result will get the same result 
        /// as it would get as result of the <see cref="CheckRouterPWD(string, string, ObmeRia.MView.VMDRouter)"/> (most likely a TR64_ReturnValues.Error).
        /// </summary>
        /// <param name="router">Actual router. Most cases same as the one used for <see cref="RouterReboot(string, string, ObmeRia.MView.VMDRouter)"/>.</param>
        void BreakRouterCall(ObmeRia.MView.VMDRouter router);

        /// <summary>
        /// Sets the private/public equipment (EasySupport) state of the given router.
        /// </summary>
        /// <param name="routeruser">router user to use for authentication</param>
        /// <param name="routerpwd">password to use for authentication</param>
        /// <param name="router">Actual <see cref="VMDRouter"/> instance</param>
        /// <param name="newEasysupportstate">(public equipment;false) or (private equipment;true)</param>
        /// <returns>Operation state; success or failed</returns>
        TR64_ReturnValues SetEasySupportState(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router, bool newEasysupportstate);

    }
}
