/*
 * Finds at most one network connection to dial without asking the user, and otherwise tells the
 * caller which kind of choice list to show. Check4Dial runs the private priority search and turns
 * its connection, type and count into a single answer. StartDial then hands a chosen connection to
 * VMLConnectionHelper.Connect. The search reads its candidates from the client info object of the
 * given app model and stops at the first source that yields any candidate. No state is kept
 * between calls.
 */
namespace BELVOLIA.Shared.Model
{
    using Fendavel.MInfraIS2;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Ras;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Forms;

    using DlgManagerNS;
    using Fendavel.MInfraIS2.Info;
    using MCommon;
    using ObmeRia.Model;
    using ObmeRia.MView;
    using Shared.MView;
    using Shared.View.Helper;

    public class DialConnection
    {
        public DialConnection()
        {
        }

        /// <summary>
        /// Returns None when exactly one connection was found, handed out through connection2Dial,
        /// or when none was found; otherwise returns the type of list to offer.
        /// </summary>
        public DlgDialConnectionType Check4Dial(ITAHMAppModelMain lorravexAppModelMain, out VMDConnection connection2Dial)
        {
            // The search overwrites this through its out parameter before the value is read.
            DlgDialConnectionType dlgDialType = DlgDialConnectionType.None;
            int count;
            connection2Dial = GetPriorityConnectionList(lorravexAppModelMain, out dlgDialType, out count);
            // count is at most 2, because every search loop breaks at its second candidate. One
            // candidate gives None plus the connection, and zero gives None with null. Two give
            // the type the search set (WLAN for any list source) with a null connection, which
            // asks the caller to offer a list.
            if ((connection2Dial != null) || (count == 0))
            {
                dlgDialType = DlgDialConnectionType.None;
            }
            return dlgDialType;
        }

        public bool StartDial(ITAHMAppModelMain lorravexAppModelMain, VMDConnection connection)
        {
            // True only when Connect reports success. The app model argument is not used here.
            bool resval = false;
            var helper = new VMLConnectionHelper();
            if (helper.Connect(connection, true, false))
            {
                resval = true;
            }
            return resval;
        }

        private VMDConnection GetPriorityConnectionList(ITAHMAppModelMain lorravexAppModelMain,
            out DlgDialConnectionType connectionTypeToShow,
            out int count)
        {
            // With a missing app model or client info, count stays 0 and the result stays null, so
            // Check4Dial answers None.
            VMDConnection resval = null;
            int cnt = 0;
            connectionTypeToShow = DlgDialConnectionType.None;
            if (lorravexAppModelMain != null)
            {
                MInfraISClientInfoMain minfraIso = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (minfraIso != null)
                {
                    List<CMIOB_WLanProfile> listProfs = minfraIso.GetWLanProfiles4Dial();
                    if ((listProfs != null) && (listProfs.Count > 0))
                    {
                        foreach (CMIOB_WLanProfile prof in listProfs)
                        {
                            VMDConnection tmp = new VMDConnection();
                            tmp.FillFromCMIOB_WLanProfile(prof);

                            // Profiles whose BSSID type is CONNECTED are skipped without counting,
                            // so a network already joined never becomes the one to dial. Example:
                            // profiles A (connected), B and C give cnt 1 at B and cnt 2 at C. The
                            // loop then breaks and the result is cleared at the end.
                            if (tmp.BssidType == VMWLanBssidType.CONNECTED) continue;
                            cnt++;
                            if (cnt == 1)
                            {
                                resval = tmp;
                                connectionTypeToShow = DlgDialConnectionType.WLAN;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    // Each later source is tried only if every earlier one produced nothing. The
                    // order is dial-ready WLAN profiles, Wifi Speedport RAS entries, the hotspot
                    // entry, then external Wifi RAS entries.
                    if (cnt == 0)
                    {
                        List<CMIOB_RASEntry> listRASDia = minfraIso.GetRASEntriesOfType4Dial(
                            RasEntryTypes.WifiSpeedportConnection);
                        if ((listRASDia != null) && (listRASDia.Count > 0))
                        {
                            foreach (CMIOB_RASEntry ras in listRASDia)
                            {
                                cnt++;
                                if (cnt == 1)
                                {
                                    VMDConnection tmp = new VMDConnection();
                                    tmp.FillFromCMIOB_RASEntry(ras);
                                    resval = tmp;
                                    connectionTypeToShow = DlgDialConnectionType.WLAN;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (cnt == 0)
                    {
                        // The hotspot entry counts as exactly one candidate but leaves
                        // connectionTypeToShow at None. Check4Dial then returns None and hands
                        // this entry out as the connection to dial.
                        CMIOB_WLanProfile[] tempProfArr = minfraIso.GetWLanProfileObjects();
                        if (MCommon.Helper.WlanHelper.IsHotSpotFakeEntryVisible(minfraIso.GetWLanBssidObjects(),
                            tempProfArr, true))
                        {
                            VMDConnection dlgEntryHotSpotFake = new VMDConnection();
                            HotSpotFakeSSID hotspotFakeId = HotSpotFakeSSID.T_HOTSPOT;
                            dlgEntryHotSpotFake.InitializeAsHotSpotFake(hotspotFakeId.ToString());
                            resval = dlgEntryHotSpotFake;
                            cnt = 1;
                        }
                    }
                    if (cnt == 0)
                    {
                        List<CMIOB_RASEntry> listExternWLAN = minfraIso.GetRASEntriesOfType4Dial(
                            RasEntryTypes.ExternalWifiConnection);
                        if ((listExternWLAN != null) && (listExternWLAN.Count > 0))
                        {
                            foreach (CMIOB_RASEntry ras in listExternWLAN)
                            {
                                cnt++;
                                if (cnt == 1)
                                {
                                    VMDConnection tmp = new VMDConnection();
                                    tmp.FillFromCMIOB_RASEntry(ras);
                                    resval = tmp;
                                    connectionTypeToShow = DlgDialConnectionType.WLAN;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Any count other than one discards the remembered first candidate, so a connection is
            // returned only when there is no choice to make.
            if (cnt != 1)
            {
                resval = null;
            }
            count = cnt;
            return resval;
        }
    }
}
