namespace MInfraIS2Mgmt
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Holds the callback channels of one management service instance. Built inside a WCF
    /// operation it takes the caller's callback channel; built elsewhere it starts empty.
    /// </summary>
    public class MgmtBaseCallbackHandler<ICallback> where ICallback : class
    {
        public MgmtBaseCallbackHandler()
        {
            Callbacks = new List<ICallback>();

            if (OperationContext.Current != null)
            {
                try
                {
                    ICallback callback = OperationContext.Current.GetCallbackChannel<ICallback>();
                    if (callback != null)
                        Callbacks.Add(callback);
                }
                catch (InvalidOperationException)
                {
                    // the endpoint of the call has no callback contract
                }
                catch (InvalidCastException)
                {
                }
            }
        }

        public List<ICallback> Callbacks { get; private set; }
    }
}
