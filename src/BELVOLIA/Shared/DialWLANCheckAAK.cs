namespace BELVOLIA.Shared
{
    using System.Collections.Generic;




    using ObmeRia.Model;

    using Fendavel.MInfraIS2.Info;
    using MCommon;
    using DlgMisc;
    using MCommon.Dialer;
    using System.Windows;



    /// <summary>
    /// verify if there is an active AAK router in the network accessible router list 
    /// requires MInfraIS and wait for router object, since cached object might be outdated
    /// </summary>
    public class DialWLANCheckAAK
        {
        const int _waitSecondsForOnlineAndRouter = 30;

      
        MCommon.MInfraISClientInfoMain _mis = null;
        ITAHMAppModelMain _lorravexAppModelMain = null;

        public DialWLANCheckAAK()
            {
            // The application object may not provide ITAHMAppModelMain, in which case both fields
            // stay null.
            _lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
            if (_lorravexAppModelMain != null)
                _mis = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }

        private bool IsINetAvailable()
            {
            bool? isInetAvailable = _lorravexAppModelMain.IsINetAvailable();
            // An unknown (null) internet state is treated as unavailable.
            if (isInetAvailable ?? false)
                return true;
            return false;
            }


        private List<CMIOB_TR64Router> GetAAKReadyTR64Router(List<CMIOB_TR64Router> routers)
            {
            List<CMIOB_TR64Router> aakReadyRouter = new List<CMIOB_TR64Router>();
            foreach (var r in routers)
                {
                // Only routers that TR064RouterHelper reports as active and in AAK mode are kept.
                // The order of the input list is preserved.
                if (!MCommon.TR064RouterHelper.IsRouterActiveAndInAAKMode(r))
                    continue;     // no active AAK router

                aakReadyRouter.Add(r);
                }
            return aakReadyRouter;
            }

       

        private List<CMIOB_TR64Router> GetTR64Router(MInfraISClientInfoMain mis)
            {
            List<CMIOB_TR64Router> routers = new List<CMIOB_TR64Router>();
            CMIOB_TR64Router[] tr64Routers = null;
            tr64Routers = mis.GetTR64RouterObjects();
            // A null or empty router array gives an empty list, never null.
            if (!(tr64Routers != null && tr64Routers.Length > 0))
                return routers;

            foreach (var r in tr64Routers)
                {
                // Routers that are not signalled are skipped, and of the rest only those marked
                // Detected are returned.
                if (!r.isSignaled)
                    continue;

                if (r.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                    routers.Add(r);
                }

            return routers;
            }

        /// <summary>
        /// Connects the WLAN profile the connection wizard checked, waits up to
        /// _waitSecondsForOnlineAndRouter for the connection and a router in AAK mode, and opens the
        /// router's redirect page. False when the dial fails or no such router shows up in time.
        /// </summary>
        public bool DialAndWLANCheckAAK(Window owner, string profileName, System.Guid? wlanDevGuid, string wlanDevInterfaceDescription)
            {
            DialResult dialResult = DialerWithDlg.DialWLan(owner, ObmeRia.MView.VMConnectionType.ConnectionTypeWLanHSUnknown,
                default(ObmeRia.MView.VMWLanBssidType), profileName, wlanDevGuid, wlanDevInterfaceDescription, false);
            if (dialResult.HasDialError || _mis == null)
                return false;

            for (int second = 0; second < _waitSecondsForOnlineAndRouter; second++)
                {
                if (IsINetAvailable())
                    {
                    List<CMIOB_TR64Router> aakRouters = GetAAKReadyTR64Router(GetTR64Router(_mis));
                    if (aakRouters.Count > 0)
                        return AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(aakRouters[0].LocalIPAddr);
                    }
                System.Threading.Thread.Sleep(1000);
                }
            return false;
            }

        }

    } // namespace
