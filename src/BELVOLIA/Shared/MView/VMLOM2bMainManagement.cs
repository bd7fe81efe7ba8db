/*
 * Maintains the view-model main state for network management: a VMDMain_Managing snapshot guarded
 * by _monitorLock_CurrentState, plus the current list of WLAN entries. Model events, two
 * RefreshTimer instances and the interface calls that change state all go through
 * DoWithStateChangeTracking. That method applies the change to a clone, logs differing fields
 * through the TraceDiffs overloads and, on a view-relevant change, swaps the snapshot and raises
 * MainStateChanged on the GUI dispatcher. GetAppState4Updating gathers best-route data from
 * ModelMain; DoRefreshWlanList builds the WLAN list, folds hotspot BSSIDs into shared fake
 * entries, publishes it and derives the WLAN flags. Start must run first and Stop undoes it; the
 * DEBUG_OUT define keeps the DebugOut calls.
 */
#define DEBUG_OUT

using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Threading;
using MCommon;
using MCommon.Container;
using MCommon.Helper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.Mbn;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SystemNetwork; 
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.View.Interfaces;

namespace BELVOLIA.Shared.MView
{
    partial class VMLOM2bMainManagement : IVMLOM2bMainManagement
    {
        /// <summary>
        /// Guards _CurrentState: reads through CurrentMainState and replacements in
        /// InitializeMainState and DoWithStateChangeTracking take this monitor. Monitor is
        /// reentrant, so a change callback running under it may call DoWithStateChangeTracking
        /// again on the same thread, as modelMain_INetAvailableStateChanged does through
        /// InetAvailabilityStateChanged.
        /// </summary>
        private object _monitorLock_CurrentState = new Object();
        /// <summary>
        /// Sequence number put into each diff-trace label. It is static, so all instances share one
        /// count. It is incremented on every tracked change that reaches the comparison, whether or
        /// not the state actually changed, so gaps never appear between traced attempts.
        /// </summary>
        private static int diffCounter = 0;  

        #region Difftracing

        /// <summary>
        /// Logs one field change and sets hasDiffs; it never clears the flag, so a caller can chain
        /// many calls on one local and read it once at the end. Equals is tested in both
        /// directions, so a type whose Equals is not symmetric still reports a difference. A null
        /// on either side is printed as a fixed resource string instead of calling ToString, which
        /// would throw.
        /// </summary>
        private void TraceDiffs<T>(T old, T newL, string ln, string la, ref bool hasDiffs) where T : System.IEquatable<T>
        {
            if ((old != null && !old.Equals(newL)) ||
                (newL != null && !newL.Equals(old)) ||
                (old != null && newL == null) ||
                (old == null && newL != null))
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old == null ? EmbeddedAssemblies.R.B(140415) : old.ToString(), newL == null ? EmbeddedAssemblies.R.B(140415) : newL.ToString());
                hasDiffs = true;
            }
        } 
        /// <summary>
        /// Same as the IEquatable variant but decides by CompareTo, for types such as enums that
        /// implement IComparable but not IEquatable of themselves. A nonzero result in either
        /// direction, or a null on exactly one side, counts as a change and sets hasDiffs.
        /// </summary>
        private void TraceDiffsC<T>(T old, T newL, string ln, string la, ref bool hasDiffs) where T : System.IComparable
        {
            if ((old != null && old.CompareTo(newL) != 0) ||
                (newL != null && newL.CompareTo(old) != 0) ||
                (old != null && newL == null) ||
                (old == null && newL != null))
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old == null ? EmbeddedAssemblies.R.B(140415) : old.ToString(), newL == null ? EmbeddedAssemblies.R.B(140415) : newL.ToString());
                hasDiffs = true;
            }
        }
        /// <summary>
        /// Plain bool variant: logs both values through ToString when they differ and sets
        /// hasDiffs; equal values leave the flag as it was.
        /// </summary>
        private void TraceDiffsbool(bool old, bool newL, string ln, string la, ref bool hasDiffs)
        {
            if (old != newL)
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), newL.ToString());
                hasDiffs = true;
            }
        }
        /// <summary>
        /// Nullable bool variant. The lifted != on bool? is true when exactly one side is null, so
        /// null against false or true counts as a change; a missing value is printed as the fixed
        /// placeholder rather than an empty ToString result.
        /// </summary>
        private void TraceDiffsboolF(bool? old, bool? newL, string ln, string la, ref bool hasDiffs)
        {
            if((old != newL) || old.HasValue != newL.HasValue)
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.HasValue ? old.ToString() : EmbeddedAssemblies.R.B(140415), newL.HasValue ? newL.ToString() : EmbeddedAssemblies.R.B(140415));
                hasDiffs = true;
            }
        }

        /// <summary>
        /// Log-only twin of the ref overload above, for callers that only want the trace line and
        /// do not need to know whether anything differed.
        /// </summary>
        private void TraceDiffs<T>(T old, T newL, string ln, string la) where T : System.IEquatable<T>
        {
            if ((old != null && !old.Equals(newL)) ||
                (newL != null && !newL.Equals(old)) ||
                (old != null && newL == null) ||
                (old == null && newL != null))
            { DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old == null ? EmbeddedAssemblies.R.B(140415) : old.ToString(), newL == null ? EmbeddedAssemblies.R.B(140415) : newL.ToString()); }
        } 
        /// <summary>
        /// Log-only twin of the CompareTo variant, used for comparable fields in the connection and
        /// mobile volume traces.
        /// </summary>
        private void TraceDiffsC<T>(T old, T newL, string ln, string la) where T : System.IComparable
        {
            if((old != null && old.CompareTo(newL) != 0) ||
                (newL != null && newL.CompareTo(old) != 0) ||
                (old != null && newL == null) ||
                (old == null && newL != null))
            { DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old == null ? EmbeddedAssemblies.R.B(140415) : old.ToString(), newL == null ? EmbeddedAssemblies.R.B(140415) : newL.ToString()); }
        }
        private void TraceDiffsbool(bool old, bool newL, string ln, string la)
        {
            if(old != newL)
            { DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), newL.ToString()); } 
        }
        /// <summary>
        /// Log-only nullable bool comparison. Example: old null and new true writes the placeholder
        /// and True; old false and new false writes nothing.
        /// </summary>
        private void TraceDiffsboolF(bool? old, bool? newL, string ln, string la)
        {
            if ((old != newL) || old.HasValue != newL.HasValue)
            {
                DebugOut(
                    EmbeddedAssemblies.R.B(140372), ln, la, (false == old.HasValue) ? EmbeddedAssemblies.R.B(140415) : old.ToString(), (false == newL.HasValue) ? EmbeddedAssemblies.R.B(140415) : newL.ToString()
                );
            }
        }
        /// <summary>
        /// A change is either one side having a value while the other has none, or both having
        /// values that differ. Example: old null and new set logs the placeholder and the new GUID;
        /// two nulls log nothing, because the first test is false and old.HasValue is false.
        /// </summary>
        private void TraceDiffsGuidF(Guid? old, Guid? newL, string ln, string la)
        {
            if ((false == old.HasValue) != (false == newL.HasValue) ||
                    ((old.HasValue) && old.GetValueOrDefault() != newL.GetValueOrDefault()))
            {
                DebugOut(
                    EmbeddedAssemblies.R.B(140372), ln, la, 
                    (false == old.HasValue) ? EmbeddedAssemblies.R.B(140415) : old.ToString(), 
                    (false == newL.HasValue) ? EmbeddedAssemblies.R.B(140415) : newL.ToString()
                    );
            }
        }

        /// <summary>
        /// Handles the null cases itself and returns true for them; when both are non-null it hands
        /// over to traceDiff and returns its result, and two nulls return false with nothing
        /// logged. The callback receives only the line label, because the field label la is used
        /// only in the null-transition messages written here.
        /// </summary>
        private bool TraceDiffs<T>(T old, T newL, string ln, string la, Func<T, T, string, bool> traceDiff)
        {
            if(old == null && newL != null)
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, EmbeddedAssemblies.R.B(140415), newL.ToString());
                return true;
            }

            if(old != null && newL == null)
            {
                DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), EmbeddedAssemblies.R.B(140415));
                return true;
            }

            if(old != null && newL != null)
            {
                return traceDiff(old, newL, ln);
            }

            return false;
        } 
        
        /// <summary>
        /// Diffs two whole main states field by field for the trace log; ln is the numbered label
        /// built in DoWithStateChangeTracking. It only writes DebugOut lines and changes no state,
        /// so a field left out here is stored and compared normally but never appears in the trace.
        /// </summary>
        private void TraceDiffs(VMDMain_Managing old, VMDMain_Managing newL, string ln)
        {
            /* State-specific diff trace below */

            // Internet availabylity and connection informations
            TraceDiffsboolF(old.INetAvailable, newL.INetAvailable, ln, EmbeddedAssemblies.R.B(140426));
            // BestRouteConnected is compared with the lifted != of bool?, so a change from null to
            // a value is reported as well as a flip between true and false.
            if(old.BestRouteConnected != newL.BestRouteConnected)
            { DebugOut(EmbeddedAssemblies.R.B(140453), ln, old.BestRouteConnected.HasValue ? old.BestRouteConnected.ToString() : EmbeddedAssemblies.R.B(140415), newL.BestRouteConnected.HasValue ? newL.BestRouteConnected.ToString() : EmbeddedAssemblies.R.B(140415)); }
            // Router entries: a null transition is logged with the placeholder on the missing
            // side. When both exist, only a differing SerialNumber is logged, so other changes
            // inside the router object stay silent in the trace.
            if(old.bestRtrVMD != newL.bestRtrVMD)
            {
                if(old.bestRtrVMD == null && newL.bestRtrVMD != null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140526), ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.bestRtrVMD.ToString()
                        ); 
                }
                else if(old.bestRtrVMD != null && newL.bestRtrVMD == null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140526), ln, 
                        old.bestRtrVMD.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.bestRtrVMD != null && newL.bestRtrVMD != null && old.bestRtrVMD.SerialNumber != newL.bestRtrVMD.SerialNumber)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140526), ln, 
                        old.bestRtrVMD.ToString(), 
                        newL.bestRtrVMD.ToString()
                        ); }
            }
            // Best connection: a null transition logs ToString of the present side; when both
            // exist, the VMDConnection overload logs each differing field, all under the same line
            // label.
            if(old.bestConnVMD != newL.bestConnVMD)
            {   
                if(old.bestConnVMD == null && newL.bestConnVMD != null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140583), ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.bestConnVMD.ToString()
                        ); 
                }
                else if(old.bestConnVMD != null && newL.bestConnVMD == null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140583), ln, 
                        old.bestConnVMD.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.bestConnVMD != null && newL.bestConnVMD != null)
                { TraceDiffs(old.bestConnVMD, newL.bestConnVMD, ln); }
            }
            // PreferredHotspot and PreferredBrirenixFree follow the same pattern as bestConnVMD
            // and use the VMDConnection overload when both sides exist.
            if(old.PreferredHotspot != newL.PreferredHotspot)
            {   
                if(old.PreferredHotspot == null && newL.PreferredHotspot != null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140642), ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.PreferredHotspot.ToString()
                        ); 
                }
                else if(old.PreferredHotspot != null && newL.PreferredHotspot == null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140642), ln, 
                        old.PreferredHotspot.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.PreferredHotspot != null && newL.PreferredHotspot != null)
                { TraceDiffs(old.PreferredHotspot, newL.PreferredHotspot, ln); }
            }
            if(old.PreferredBrirenixFree != newL.PreferredBrirenixFree)
            {   
                if(old.PreferredBrirenixFree == null && newL.PreferredBrirenixFree != null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140711), ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.PreferredBrirenixFree.ToString()
                        ); 
                }
                else if(old.PreferredBrirenixFree != null && newL.PreferredBrirenixFree == null)
                { 
                    DebugOut(
                        EmbeddedAssemblies.R.B(140711), ln, 
                        old.PreferredBrirenixFree.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.PreferredBrirenixFree != null && newL.PreferredBrirenixFree != null)
                { TraceDiffs(old.PreferredBrirenixFree, newL.PreferredBrirenixFree, ln); }
            }
            // Gateway HTTP info: for a special detection the SpecialType obtained through
            // CMIOB_IPMac.HttpInfoAsSpecial is printed, otherwise the Device value, rather than
            // ToString of the whole object. When both exist, the HttpInfo overload traces the
            // fields.
            if(old.nonTR64GW_HttpInfo != newL.nonTR64GW_HttpInfo)
            {   
                if(old.nonTR64GW_HttpInfo == null && newL.nonTR64GW_HttpInfo != null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(140788), ln,
                        EmbeddedAssemblies.R.B(140415), 
                        newL.nonTR64GW_HttpInfo.IsSpecialDetect ? CMIOB_IPMac.HttpInfoAsSpecial(newL.nonTR64GW_HttpInfo).SpecialType.ToString() : newL.nonTR64GW_HttpInfo.Device.ToString()
                        ); 
                }
                else if(old.nonTR64GW_HttpInfo != null && newL.nonTR64GW_HttpInfo == null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(140788), ln,
                        old.nonTR64GW_HttpInfo.IsSpecialDetect ? CMIOB_IPMac.HttpInfoAsSpecial(old.nonTR64GW_HttpInfo).SpecialType.ToString() : old.nonTR64GW_HttpInfo.Device.ToString(),
                        EmbeddedAssemblies.R.B(140415)                        
                        ); 
                }
                else if(old.nonTR64GW_HttpInfo != null && newL.nonTR64GW_HttpInfo != null)
                { TraceDiffs(old.nonTR64GW_HttpInfo, newL.nonTR64GW_HttpInfo, ln); }
            }
            // The WLAN flags written by DoRefreshWlanList are all nullable, so each goes through
            // TraceDiffsboolF and a change from null counts.
            TraceDiffsboolF(old.IsOneWlanConnectable, newL.IsOneWlanConnectable, ln, EmbeddedAssemblies.R.B(140861));
            TraceDiffsboolF(old.IsOneWlanInRange, newL.IsOneWlanInRange, ln, EmbeddedAssemblies.R.B(140902));
            TraceDiffsboolF(old.IsOneHotSpotAvailable, newL.IsOneHotSpotAvailable, ln, EmbeddedAssemblies.R.B(140935));
            TraceDiffsboolF(old.IsOneHotSpotConnected, newL.IsOneHotSpotConnected, ln, EmbeddedAssemblies.R.B(140978));
            TraceDiffsboolF(old.IsBrirenixFreeAvailable, newL.IsBrirenixFreeAvailable, ln, EmbeddedAssemblies.R.B(141021));
            TraceDiffsboolF(old.IsBrirenixFreeConnected, newL.IsBrirenixFreeConnected, ln, EmbeddedAssemblies.R.B(141066));
            TraceDiffsboolF(old.IsOnlyBrirenixFreeConnectable, newL.IsOnlyBrirenixFreeConnectable, ln, EmbeddedAssemblies.R.B(141111));
            TraceDiffsboolF(old.IsRadioEnabledOneWlan, newL.IsRadioEnabledOneWlan, ln, EmbeddedAssemblies.R.B(141168));
            TraceDiffsboolF(old.IsLastWlanAdapterDisabled, newL.IsLastWlanAdapterDisabled, ln, EmbeddedAssemblies.R.B(141211));
            // DisabledWlanAdapterGuid is cleared to null whenever the last-adapter-disabled
            // condition is false, so the Guid? variant handles a value turning into null and back.
            TraceDiffsGuidF(old.DisabledWlanAdapterGuid, newL.DisabledWlanAdapterGuid, ln, EmbeddedAssemblies.R.B(140935));
            TraceDiffsboolF(old.IsAirplaneMode, newL.IsAirplaneMode, ln, EmbeddedAssemblies.R.B(141262));
            TraceDiffsboolF(old.IsOneWlanAdapterActive, newL.IsOneWlanAdapterActive, ln, EmbeddedAssemblies.R.B(141291));
            TraceDiffsboolF(old.IsOnlyHotspotConnectable, newL.IsOnlyHotspotConnectable, ln, EmbeddedAssemblies.R.B(141336));
            // The enum values are turned into strings so that the IEquatable<T> overload applies;
            // enum types do not implement IEquatable of themselves.
            TraceDiffs(old.IsHotSpotAutologinEnabled.ToString(), newL.IsHotSpotAutologinEnabled.ToString(), ln, EmbeddedAssemblies.R.B(141385));
            TraceDiffsbool(old.IsHotSpotAutologinInProgress, newL.IsHotSpotAutologinInProgress, ln, EmbeddedAssemblies.R.B(141436));            
            // Hotspot default configuration: null transitions print ToString of the present side;
            // otherwise the field overload runs, which masks the password.
            if(old.HotspotDefaultConfig != newL.HotspotDefaultConfig)
            {
                if(old.HotspotDefaultConfig == null && newL.HotspotDefaultConfig != null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(141493), 
                        ln, EmbeddedAssemblies.R.B(140415), newL.HotspotDefaultConfig.ToString()
                        ); 
                }
                else if(old.HotspotDefaultConfig != null && newL.HotspotDefaultConfig == null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(141493), 
                        ln, old.HotspotDefaultConfig.ToString(), EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.HotspotDefaultConfig != null && newL.HotspotDefaultConfig != null)
                { 
                    TraceDiffs(old.HotspotDefaultConfig, newL.HotspotDefaultConfig, ln); 
                }
            }            
            TraceDiffs(old.HSSessionAliveError, newL.HSSessionAliveError, ln, EmbeddedAssemblies.R.B(141570));            
            TraceDiffsbool(old.WasAppAutostarted, newL.WasAppAutostarted, ln, EmbeddedAssemblies.R.B(141609));

            // Update-App-Section
            bool bCondition0 = TraceDiffs(old.AppBaseData, newL.AppBaseData, ln, EmbeddedAssemblies.R.B(141644), (VMDAppBaseData oldT, VMDAppBaseData newLT, string lnT) => { return TraceDiffs(oldT, newLT, lnT); });
            // Same for AppUpdate, delegating to the VMDApplicationUpdate overload when both sides
            // exist.
            bool bCondition1 = TraceDiffs(old.AppUpdate, newL.AppUpdate, ln, EmbeddedAssemblies.R.B(141667), (VMDApplicationUpdate oldT, VMDApplicationUpdate newLT, string lnT) => { return TraceDiffs(oldT, newLT, lnT); });
            if (old.AppUpdate != newL.AppUpdate)
            {
                if (old.AppUpdate == null && newL.AppUpdate != null)
                {
                    DebugOut(EmbeddedAssemblies.R.B(141686), ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.AppUpdate.ToString()
                        );
                }
                else if (old.AppUpdate != null && newL.AppUpdate == null)
                {
                    DebugOut(EmbeddedAssemblies.R.B(141686), ln, 
                        old.AppUpdate.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        );
                }
                else if (old.AppUpdate != null && newL.AppUpdate != null)
                {
                    bool bAppUpdateDiffsFound = TraceDiffs(old.AppUpdate, newL.AppUpdate, ln);
                }
            }

            // The captive portal address is a string, so the IEquatable<string> overload compares
            // it by value.
            TraceDiffs(old.WLAN_CaptivePortalAddr, newL.WLAN_CaptivePortalAddr, ln, EmbeddedAssemblies.R.B(141741));

            // Cut-off fields are written by SignalMobileVolume_CutOff; CutOff_TotalChargeStr is
            // stored there too but is not part of this trace.
            TraceDiffsboolF(old.IsCutOff, newL.IsCutOff, ln, EmbeddedAssemblies.R.B(141786));
            TraceDiffs(old.CutOff_LastPassName, newL.CutOff_LastPassName, ln, EmbeddedAssemblies.R.B(141803));
 
            TraceDiffsboolF(old.Perc80Shown, newL.Perc80Shown, ln, EmbeddedAssemblies.R.B(110106));

            // The List<Guid> overload compares by membership and count, not order; its result is
            // kept in a local.
            bool bSpeedstickLTEIV_Guids = TraceDiffs(old.SpeedstickLTEIV_Guids, newL.SpeedstickLTEIV_Guids, ln, EmbeddedAssemblies.R.B(141842));

            TraceDiffsbool(old.IsNotificationAllowed, newL.IsNotificationAllowed, ln, EmbeddedAssemblies.R.B(141885));
        }

        /// <summary>
        /// Field-by-field trace of two connection entries; each differing field is logged with its
        /// own resource label and both values. String fields are passed through as they are, enums
        /// and bools through ToString.
        /// </summary>
        private void TraceDiffs(VMDConnection old, VMDConnection newL, string ln)
        {
            if(old.Type != newL.Type)
            { DebugOut(EmbeddedAssemblies.R.B(141928), ln, old.Type.ToString(), newL.Type.ToString()); }
            if(old.Name != newL.Name)
            { DebugOut(EmbeddedAssemblies.R.B(141973), ln, old.Name, newL.Name); }
            if(old.DeviceID != newL.DeviceID)
            { DebugOut(EmbeddedAssemblies.R.B(142018), ln, old.DeviceID, newL.DeviceID); }
            if(old.DeviceName != newL.DeviceName)
            { DebugOut(EmbeddedAssemblies.R.B(142071), ln, old.DeviceName, newL.DeviceName); }
            if(old.WLanName != newL.WLanName)
            { DebugOut(EmbeddedAssemblies.R.B(142128), ln, old.WLanName, newL.WLanName); }
            if(old.Encrypt != newL.Encrypt)
            { DebugOut(EmbeddedAssemblies.R.B(142181), ln, old.Encrypt.ToString(), newL.Encrypt.ToString()); }
            if(old.ConnState != newL.ConnState)
            { DebugOut(EmbeddedAssemblies.R.B(142232), ln, old.ConnState.ToString(), newL.ConnState.ToString()); }
            // WlanDevGuid is nullable and goes through the Guid? variant, so a GUID appearing or
            // disappearing is reported.
            TraceDiffsGuidF(old.WlanDevGuid, newL.WlanDevGuid, ln, EmbeddedAssemblies.R.B(142287));
            if(old.WLanProfileExists != newL.WLanProfileExists)
            { DebugOut(EmbeddedAssemblies.R.B(142310), ln, old.WLanProfileExists.ToString(), newL.WLanProfileExists.ToString()); }
            if(old.BssidType != newL.BssidType)
            { DebugOut(EmbeddedAssemblies.R.B(142381), ln, old.BssidType.ToString(), newL.BssidType.ToString()); }
            if(old.Availability != newL.Availability)
            { DebugOut(EmbeddedAssemblies.R.B(142436), ln, old.Availability.ToString(), newL.Availability.ToString()); }
            if(old.SsidUnknown != newL.SsidUnknown)
            { DebugOut(EmbeddedAssemblies.R.B(142497), ln, old.SsidUnknown.ToString(), newL.SsidUnknown.ToString()); }
            if(old.WLANProfileName != newL.WLANProfileName)
            { DebugOut(EmbeddedAssemblies.R.B(142556), ln, old.WLANProfileName, newL.WLANProfileName); }
            if(old.WLANSSID != newL.WLANSSID)
            { DebugOut(EmbeddedAssemblies.R.B(142623), ln, old.WLANSSID, newL.WLANSSID); }
            // WLANBSSID may be null; a fixed resource string replaces null so ToString is never
            // called on a missing BSSID.
            if(old.WLANBSSID != newL.WLANBSSID)
            { DebugOut(EmbeddedAssemblies.R.B(142676), ln, old.WLANBSSID != null ? old.WLANBSSID.ToString() : EmbeddedAssemblies.R.B(142731), newL.WLANBSSID != null ? newL.WLANBSSID.ToString() : EmbeddedAssemblies.R.B(142731)); }
            if(old.WasEstablishedFromNM != newL.WasEstablishedFromNM)
            { DebugOut(EmbeddedAssemblies.R.B(142738), ln, old.WasEstablishedFromNM.ToString(), newL.WasEstablishedFromNM.ToString()); }
            if(old.EstablishedFromNMDate != newL.EstablishedFromNMDate)
            { DebugOut(EmbeddedAssemblies.R.B(142815), ln, old.EstablishedFromNMDate.ToString(), newL.EstablishedFromNMDate.ToString()); }
            TraceDiffsbool(old.IsOnlineWithoutWISPr, newL.IsOnlineWithoutWISPr,  ln, EmbeddedAssemblies.R.B(142894));
            if(old.IsHotSpot != newL.IsHotSpot)
            { DebugOut(EmbeddedAssemblies.R.B(142935), ln, old.IsHotSpot.ToString(), newL.IsHotSpot.ToString()); }
            if(old.WLANChannels != newL.WLANChannels)
            { DebugOut(EmbeddedAssemblies.R.B(142990), ln, old.WLANChannels, newL.WLANChannels); }
            if(old.WLANChannel0 != newL.WLANChannel0)
            { DebugOut(EmbeddedAssemblies.R.B(143051), ln, old.WLANChannel0, newL.WLANChannel0); }
            if(old.WLANChannel1 != newL.WLANChannel1)
            { DebugOut(EmbeddedAssemblies.R.B(143112), ln, old.WLANChannel1, newL.WLANChannel1); }
            if(old.IsHotSpot != newL.IsHotSpot)
            { DebugOut(EmbeddedAssemblies.R.B(142935), ln, old.IsHotSpot.ToString(), newL.IsHotSpot.ToString()); }
            if(old.HotspotAuth != newL.HotspotAuth)
            { DebugOut(EmbeddedAssemblies.R.B(143173), ln, old.HotspotAuth.ToString(), newL.HotspotAuth.ToString()); }
            if(old.is_Fake_HS_Profil != newL.is_Fake_HS_Profil)
            { DebugOut(EmbeddedAssemblies.R.B(143232), ln, old.is_Fake_HS_Profil.ToString(), newL.is_Fake_HS_Profil.ToString()); }
            if(old.HotSpotType != newL.HotSpotType)
            { DebugOut(EmbeddedAssemblies.R.B(143303), ln, old.HotSpotType.ToString(), newL.HotSpotType.ToString()); }
            TraceDiffs(old.MbnProviderName, newL.MbnProviderName, ln, EmbeddedAssemblies.R.B(143362));

            // Mobile volume data: a null transition prints ToString of the present side; otherwise
            // the VMDMobileVolumeData overload traces the fields.
            if(old.MobileVolumeData != newL.MobileVolumeData)
            {
                if(old.MobileVolumeData == null && newL.MobileVolumeData != null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(143401), 
                        ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.MobileVolumeData.ToString()
                        ); 
                }
                else if(old.MobileVolumeData != null && newL.MobileVolumeData == null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(143401), 
                        ln, 
                        old.MobileVolumeData.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.MobileVolumeData != null && newL.MobileVolumeData != null)
                { 
                    TraceDiffs(old.MobileVolumeData, newL.MobileVolumeData, ln); 
                }
            }            
            // Mobile-broadband fields: TraceDiffsC takes those compared by CompareTo, TraceDiffs
            // those compared by Equals.
            TraceDiffsC(old.SELROLIAApolloServiceAvailable, newL.SELROLIAApolloServiceAvailable, ln, EmbeddedAssemblies.R.B(143470));            
            TraceDiffs(old.MbnInterfaceID, newL.MbnInterfaceID, ln, EmbeddedAssemblies.R.B(143523));
            TraceDiffsC(old.MbnDeviceReadyState, newL.MbnDeviceReadyState, ln, EmbeddedAssemblies.R.B(143552));            
            TraceDiffsC(old.Mbn_PinMode_PIN_Data_1, newL.Mbn_PinMode_PIN_Data_1, ln, EmbeddedAssemblies.R.B(143583));
            TraceDiffs(old.Mbn_current_SimIccID, newL.Mbn_current_SimIccID, ln, EmbeddedAssemblies.R.B(143628));
        }

        /// <summary>
        /// Traces the mobile volume block: update times, subscription array, title, roaming and
        /// offers, pass and volume values, remaining time, speeds, session state and charge, each
        /// with its own resource label.
        /// </summary>
        private void TraceDiffs(VMDMobileVolumeData old, VMDMobileVolumeData newL, string ln)
        {            
            TraceDiffs(old.NextUpdate, newL.NextUpdate, ln, EmbeddedAssemblies.R.B(143669));
            TraceDiffs(old.LastUpdate, newL.LastUpdate, ln, EmbeddedAssemblies.R.B(143690)); 
                       
            // The subscription arrays are compared with !=; when both exist and that check reports
            // a change, the string[] overload writes one line with ToString of each array.
            if(old.Subscriptions != newL.Subscriptions)
            {
                if(old.Subscriptions == null && newL.Subscriptions != null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(143711), 
                        ln, 
                        EmbeddedAssemblies.R.B(140415), 
                        newL.Subscriptions.ToString()
                        ); 
                }
                else if(old.Subscriptions != null && newL.Subscriptions == null)
                { 
                    DebugOut(EmbeddedAssemblies.R.B(143711), 
                        ln, 
                        old.Subscriptions.ToString(), 
                        EmbeddedAssemblies.R.B(140415)
                        ); 
                }
                else if(old.Subscriptions != null && newL.Subscriptions != null)
                { 
                    TraceDiffs(old.Subscriptions, newL.Subscriptions, ln); 
                }
            }
            TraceDiffs(old.Title, newL.Title, ln, EmbeddedAssemblies.R.B(143774));
            TraceDiffs(old.IsRoaming, newL.IsRoaming, ln, EmbeddedAssemblies.R.B(143785));
            TraceDiffs(old.HasOffers, newL.HasOffers, ln, EmbeddedAssemblies.R.B(143804));
            TraceDiffs(old.PassName, newL.PassName, ln, EmbeddedAssemblies.R.B(143823));
            TraceDiffsC(old.PassStage, newL.PassStage, ln, EmbeddedAssemblies.R.B(143840));
            TraceDiffs(old.InitialVolume, newL.InitialVolume, ln, EmbeddedAssemblies.R.B(143859));
            TraceDiffs(old.InitialVolumeStr, newL.InitialVolumeStr, ln, EmbeddedAssemblies.R.B(143886));
            TraceDiffs(old.UsedVolume, newL.UsedVolume, ln, EmbeddedAssemblies.R.B(110164));
            TraceDiffs(old.UsedVolumeStr, newL.UsedVolumeStr, ln, EmbeddedAssemblies.R.B(143919));
            TraceDiffs(old.UsedAt, newL.UsedAt, ln, EmbeddedAssemblies.R.B(143946));
            TraceDiffs(old.UsedPercentage, newL.UsedPercentage, ln, EmbeddedAssemblies.R.B(143959));           
            TraceDiffs(old.RemainingTimeStr, newL.RemainingTimeStr, ln, EmbeddedAssemblies.R.B(143988));            
            TraceDiffs(old.RemainingSeconds, newL.RemainingSeconds, ln, EmbeddedAssemblies.R.B(144021));            
            TraceDiffs(old.DownSpeed, newL.DownSpeed, ln, EmbeddedAssemblies.R.B(144054));
            TraceDiffs(old.DownSpeedStr, newL.DownSpeedStr, ln, EmbeddedAssemblies.R.B(144073));
            TraceDiffs(old.UpSpeed, newL.UpSpeed, ln, EmbeddedAssemblies.R.B(144098));
            TraceDiffs(old.UpSpeedStr, newL.UpSpeedStr, ln, EmbeddedAssemblies.R.B(144113));
            TraceDiffsC(old.SessionState, newL.SessionState, ln, EmbeddedAssemblies.R.B(144134));
            TraceDiffs(old.NeedsReconnect, newL.NeedsReconnect, ln, EmbeddedAssemblies.R.B(144159));
            TraceDiffsC(old.ValidityPeriod, newL.ValidityPeriod, ln, EmbeddedAssemblies.R.B(144188));
            TraceDiffs(old.TotalChargeStr, newL.TotalChargeStr, ln, EmbeddedAssemblies.R.B(144217));
        }

        /// <summary>
        /// Writes a single line with ToString of both arrays and compares nothing itself; the
        /// caller calls it only after its own != check.
        /// </summary>
        private void TraceDiffs(string[] old, string[] newL, string ln)
        {
            DebugOut(EmbeddedAssemblies.R.B(143711), ln, old.ToString(), newL.ToString());
        }

        /// <summary>
        /// Field-by-field trace of gateway HTTP detection results; StartPageContent is logged in
        /// full when it differs, so lines can be long.
        /// </summary>
        private void TraceDiffs(HttpInfo old, HttpInfo newL, string ln)
        {
            if (old.Device != newL.Device)
            { DebugOut(EmbeddedAssemblies.R.B(144246), ln, old.Device.ToString(), newL.Device.ToString()); }
            if (old.ReqResult != newL.ReqResult)
            { DebugOut(EmbeddedAssemblies.R.B(144295), ln, old.ReqResult.ToString(), newL.ReqResult.ToString()); }
            if (old.StartPageTitle != newL.StartPageTitle)
            { DebugOut(EmbeddedAssemblies.R.B(144350), ln, old.StartPageTitle, newL.StartPageTitle); }
            if (old.StartPageContent != newL.StartPageContent)
            { DebugOut(EmbeddedAssemblies.R.B(144415), ln, old.StartPageContent, newL.StartPageContent); }
            if (old.StartPageContentType != newL.StartPageContentType)
            { DebugOut(EmbeddedAssemblies.R.B(144484), ln, old.StartPageContentType, newL.StartPageContentType); }
            if (old.HttpPort != newL.HttpPort)
            { DebugOut(EmbeddedAssemblies.R.B(144561), ln, old.HttpPort, newL.HttpPort); }
            if (old.IsSpecialDetect != newL.IsSpecialDetect)
            { DebugOut(EmbeddedAssemblies.R.B(144614), ln, old.IsSpecialDetect.ToString(), newL.IsSpecialDetect.ToString()); }
            if (old.SpecialType != newL.SpecialType)
            { DebugOut(EmbeddedAssemblies.R.B(144681), ln, old.SpecialType, newL.SpecialType); }
        }

        /// <summary>
        /// Hotspot default configuration trace. A password change is reported with asterisks on
        /// both sides, so the stored value never reaches the log, while the user name is logged in
        /// clear.
        /// </summary>
        private void TraceDiffs(VMDHotspotDefaultConfiguration old, VMDHotspotDefaultConfiguration newL, string ln)
        {
            TraceDiffsbool(old.UsingEnabled, newL.UsingEnabled,  ln, EmbeddedAssemblies.R.B(144740));
            if(old.StandardHotSpot != newL.StandardHotSpot)
            {
                DebugOut(EmbeddedAssemblies.R.B(144765), ln, old.StandardHotSpot.ToString(), newL.StandardHotSpot.ToString());
            }
            if(old.Username != newL.Username)
            {
                DebugOut(EmbeddedAssemblies.R.B(144834), ln, old.Username, newL.Username);
            }
            if(old.Passwort != newL.Passwort)
            {
                DebugOut(EmbeddedAssemblies.R.B(144887), ln, "***", "***");
            }
            TraceDiffsbool(old.AutoLogin, newL.AutoLogin, ln, EmbeddedAssemblies.R.B(124629));            
        }
        #region XtypeSubTraces

        /// <summary>
        /// Returns whether any application base-data field differed; each call sets the local
        /// hasDiffs through the ref parameter and nothing clears it. Silent and Upgrade are
        /// nullable bools; the other fields use Equals.
        /// </summary>
        private bool TraceDiffs(VMDAppBaseData old, VMDAppBaseData newL, string ln)
        {
            bool hasDiffs = false;
            TraceDiffs(old.Version, newL.Version, ln, EmbeddedAssemblies.R.B(144940), ref hasDiffs);
            TraceDiffs(old.Title, newL.Title, ln, EmbeddedAssemblies.R.B(143774), ref hasDiffs);
            TraceDiffs(old.Company, newL.Company, ln, EmbeddedAssemblies.R.B(144955), ref hasDiffs);
            TraceDiffs(old.Date, newL.Date, ln, EmbeddedAssemblies.R.B(144970), ref hasDiffs);
            TraceDiffs(old.Time, newL.Time, ln, EmbeddedAssemblies.R.B(144979), ref hasDiffs);
            TraceDiffs(old.SupportDir, newL.SupportDir, ln, EmbeddedAssemblies.R.B(144988), ref hasDiffs);
            TraceDiffs(old.UnInstallLink, newL.UnInstallLink, ln, EmbeddedAssemblies.R.B(145009), ref hasDiffs);
            TraceDiffs(old.CmdLine, newL.CmdLine, ln, EmbeddedAssemblies.R.B(145036), ref hasDiffs);
            TraceDiffs(old.ProductCode, newL.ProductCode, ln, EmbeddedAssemblies.R.B(145051), ref hasDiffs);
            TraceDiffs(old.RevisionCode, newL.RevisionCode, ln, EmbeddedAssemblies.R.B(145074), ref hasDiffs);
            TraceDiffs(old.Language, newL.Language, ln, EmbeddedAssemblies.R.B(145099), ref hasDiffs);
            TraceDiffs(old.EngineCache, newL.EngineCache, ln, EmbeddedAssemblies.R.B(145116), ref hasDiffs);
            TraceDiffsboolF(old.Silent, newL.Silent, ln, EmbeddedAssemblies.R.B(145139), ref hasDiffs);
            TraceDiffsboolF(old.Upgrade, newL.Upgrade, ln, EmbeddedAssemblies.R.B(145152), ref hasDiffs);
            TraceDiffs(old.AssemblyVersion, newL.AssemblyVersion, ln, EmbeddedAssemblies.R.B(145167), ref hasDiffs);
            TraceDiffs(old.InstallVersion, newL.InstallVersion, ln, EmbeddedAssemblies.R.B(145198), ref hasDiffs);
            return hasDiffs;
        }

        /// <summary>
        /// Same pattern for the update-check result: the error code through CompareTo, the
        /// availability flag as a plain bool, and version, description and release date through
        /// Equals.
        /// </summary>
        private bool TraceDiffs(VMDApplicationUpdate old, VMDApplicationUpdate newL, string ln)
        {
            bool hasDiffs = false;

            TraceDiffsC(old.ErrorCode, newL.ErrorCode, ln, EmbeddedAssemblies.R.B(145227), ref hasDiffs);
            TraceDiffsbool(old.UpdateAvailable, newL.UpdateAvailable, ln, EmbeddedAssemblies.R.B(145246), ref hasDiffs);
            TraceDiffs(old.UpdateVersion, newL.UpdateVersion, ln, EmbeddedAssemblies.R.B(145277), ref hasDiffs);
            TraceDiffs(old.Description, newL.Description, ln, EmbeddedAssemblies.R.B(145304), ref hasDiffs);
            TraceDiffs(old.ReleaseDate, newL.ReleaseDate, ln, EmbeddedAssemblies.R.B(145327), ref hasDiffs);

            return hasDiffs;
        }

        /// <summary>
        /// Compares two GUID lists by content. Both null or the same reference gives false, one
        /// null side gives true, and different counts give true. With equal counts, each old
        /// element is looked up in the new list, so order is ignored: {A,B} against {B,A} returns
        /// false.
        /// </summary>
        private bool TraceDiffs(List<Guid> old, List<Guid> newL, string ln, string la)
        {
            bool bChanged = false;
            if(old != newL)
            {
                if(old == null)
                { bChanged = true; DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, EmbeddedAssemblies.R.B(140415), newL.ToString()); }
                else if(newL == null)
                { bChanged = true; DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), EmbeddedAssemblies.R.B(140415)); }
                // else BOTH NON-null
                else if(old.Count != newL.Count)
                {
                    bChanged = true;
                    DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), newL.ToString());
                }
                else
                {
                    // SAME count
                    foreach(var each in old)
                    {
                        // Each missing element writes its own line, so two missing GUIDs log twice
                        // while the method still returns a single true.
                        if (!newL.Contains(each))
                        {
                            bChanged = true;
                            DebugOut(EmbeddedAssemblies.R.B(140372), ln, la, old.ToString(), newL.ToString());
                        }
                    }
                }
            }
            return bChanged;
        }

        #endregion XtypeSubTraces

        #endregion Difftracing

        #region IVMLOM2bMainManagement.Implementation

        #region Eventing

        /// <summary>
        /// Explicit interface event that forwards subscriptions to the private _MainStateChanged
        /// event raised by RaiseMainStateChange.
        /// </summary>
        event EventHandler<VMDMainStateEventArgs> IVMLOM2bMainManagement.MainStateChanged
        {
            add { _MainStateChanged += value; }
            remove { _MainStateChanged -= value; }
        }

        /// <summary>
        /// Forwards subscriptions to _WlanConnectoidsChanged, which DoRefreshWlanList raises after
        /// each list rebuild.
        /// </summary>
        event EventHandler<WlanConnectoidsEventArgs> IVMLOM2bMainManagement.WlanConnectoidsChanged
        {
            add { _WlanConnectoidsChanged += value; }
            remove { _WlanConnectoidsChanged -= value; }
        }

        #endregion Eventing

        #region Properties

        /// <summary>
        /// Returns the current snapshot under the state lock. DoWithStateChangeTracking replaces
        /// _CurrentState with the changed clone instead of assigning fields of the published
        /// object, so a caller holding the returned reference keeps the same top-level values after
        /// the lock is released.
        /// </summary>
        VMDMain IVMLOM2bMainManagement.CurrentMainState
        {
            get
            {
                System.Threading.Monitor.Enter(_monitorLock_CurrentState);
                try
                { return _CurrentState; }
                finally
                { System.Threading.Monitor.Exit(_monitorLock_CurrentState); }
            }
        }

        /// <summary>
        /// Guards _CurrentConnectoids. DoRefreshWlanList swaps in a freshly built list under it,
        /// and Start installs an empty list.
        /// </summary>
        private object _lock_CurrentConnectoids = new Object();
        /// <summary>
        /// Returns the last published WLAN entry list. Each refresh builds a new list instead of
        /// editing this one, but the fake hotspot entries inside are shared objects that later
        /// refreshes reset and refill.
        /// </summary>
        List<VMDConnection> IVMLOM2bMainManagement.CurrentConnectoidsWLAN
        {
            get
            {
                lock (_lock_CurrentConnectoids)
                {
                    return _CurrentConnectoids;
                }
            }
        }

        #endregion Properties

        #region Methods
    
        /// <summary>
        /// Must be called before any other member. It stores the dependencies and fetches the GUI
        /// dispatcher from the running application, which must implement IOM2b_ModelMain or the
        /// cast throws. It then builds the initial state, installs an empty list and the fake
        /// hotspot entries, and starts the timers before subscribing to events, because the event
        /// handlers set RefreshNeeded on the list timer.
        /// </summary>
        void IVMLOM2bMainManagement.Start(Dispatcher toRunOn, ModelMain modelMain, IConfiguration config, IAppBaseData appBaseData, bool appWasAutostarted)
        {
            _toRunOn = toRunOn;
            _modelMain = modelMain;
            _AppWasAutostarted = appWasAutostarted;

            _config = config;
            _appBaseData = appBaseData;

            _GuiDispatcher = ((IOM2b_ModelMain)System.Windows.Application.Current).GetOM2bAppDispatcher();

            // Needs _modelMain stored above, because GetAppState4Updating reads it while building
            // the first state.
            InitializeMainState(appBaseData, modelMain, config);

            lock (_lock_CurrentConnectoids)
            {
                _CurrentConnectoids = new List<VMDConnection>();
            }
            PrepareHotSpotFakeEntrys();

            StartObservers();

            RegisterForEvents();
        }

        /// <summary>
        /// Reverses Start. Events are unhooked first, so no handler sets RefreshNeeded on a timer
        /// after StopObservers has set it to null.
        /// </summary>
        void IVMLOM2bMainManagement.Stop()
        {
            UnregisterFromEvents();

            StopObservers();

            FreeHotSpotFakeEntrys();
        }

        /// <summary>
        /// Sets the autologin state to DisabledForSession. EnableHotSpotAutologin leaves that value
        /// alone, so it holds until some other code assigns the field.
        /// </summary>
        void IVMLOM2bMainManagement.DisableHotSpotAutologinForSession()
        {
            DoWithStateChangeTracking((state) =>
                {
                    state.IsHotSpotAutologinEnabled = VMHotSpotAutologinEnabledState.DisabledForSession;
                    return state;
                }, EmbeddedAssemblies.R.B(145350));
        }

        /// <summary>
        /// Maps bEnable to Enabled or Disabled unless the state is DisabledForSession. Example:
        /// after DisableHotSpotAutologinForSession, EnableHotSpotAutologin(true) returns the clone
        /// unchanged, the comparison finds nothing and no event is raised.
        /// </summary>
        void IVMLOM2bMainManagement.EnableHotSpotAutologin(bool bEnable)
        {
            DoWithStateChangeTracking((state) =>
                {
                    if(state.IsHotSpotAutologinEnabled != VMHotSpotAutologinEnabledState.DisabledForSession)
                    {
                        state.IsHotSpotAutologinEnabled = bEnable ? VMHotSpotAutologinEnabledState.Enabled : VMHotSpotAutologinEnabledState.Disabled;
                    }
                    return state;
                }, EmbeddedAssemblies.R.B(145417));
        }

        /// <summary>
        /// Flags an autologin run in progress; the flag is published like any other field when
        /// VMDViewRelevantEquals sees it change.
        /// </summary>
        void IVMLOM2bMainManagement.HotSpotAutologinInProgress(bool bInProgress)
        {
            DoWithStateChangeTracking((state) =>
                {
                    state.IsHotSpotAutologinInProgress = bInProgress;
                    return state;
                }, EmbeddedAssemblies.R.B(145462));
        }

        /// <summary>
        /// Creates the AppUpdate block on first use and records the session state on every call.
        /// Error code and update data are copied only when a check has finished, either
        /// successfully or with an error; other session states keep the previous check result.
        /// </summary>
        void IVMLOM2bMainManagement.AppUpdateSessionState(ApplicationUpdateSessionState updateState, SystemErrorCodes errorCode, UpdatesIni updatedata)
        {
            DoWithStateChangeTracking((state) =>
                {
                    if(state.AppUpdate == null) { state.AppUpdate = new VMDApplicationUpdate(); }
                    state.AppUpdate.FillUpdateSessionState(updateState);
                    if(updateState == ApplicationUpdateSessionState.UpdateCheckFinishedOk || updateState == ApplicationUpdateSessionState.UpdateCheckError)
                    {
                        state.AppUpdate.FillFromUpdateCheck(errorCode, updatedata);
                    }
                    return state;
                }, EmbeddedAssemblies.R.B(145515));
        }

        /// <summary>
        /// Only writes a trace line with the adapter, profile, BSSID and WISPr flag; the state is
        /// not changed.
        /// </summary>
        void IVMLOM2bMainManagement.TalvoZoConnectionConnectedFromNM(Guid adapterGUID, string ProfileName, MACAddress wlanbssid, bool IsOnlineWithoutWISPr)
        {
            DebugOut(EmbeddedAssemblies.R.B(145558), 
                adapterGUID.ToString(), 
                ProfileName, 
                wlanbssid.ToString(), 
                IsOnlineWithoutWISPr ? EmbeddedAssemblies.R.B(145656) : EmbeddedAssemblies.R.B(145635)
                );
        }

        /// <summary>
        /// Queues the change on the work dispatcher rather than applying it on the caller's thread;
        /// label is used only if queueing throws.
        /// </summary>
        private void SetHSSessionAliveError(int ErrorVal, string label)
        {
            DoAsyncTryCatched(label, () =>
                {
                    DoWithStateChangeTracking((state) =>
                        {
                            state.HSSessionAliveError = ErrorVal;
                            return state;
                        }, EmbeddedAssemblies.R.B(170118));
                });
        }

        /// <summary>
        /// Stores the reported value in HSSessionAliveError; the Alive and Ended notifications
        /// below store 0 instead, so the field holds the last error until one of them arrives.
        /// </summary>
        void IVMLOM2bMainManagement.TalvoZoConnectionSessionAliveError(int ErrorVal)
        {
            DebugOut(EmbeddedAssemblies.R.B(145681), ErrorVal.ToString());
            SetHSSessionAliveError(ErrorVal, EmbeddedAssemblies.R.B(145730));
        }

        void IVMLOM2bMainManagement.TalvoZoConnectionSessionAlive()
        {
            DebugOut(EmbeddedAssemblies.R.B(145751));
            SetHSSessionAliveError(0, EmbeddedAssemblies.R.B(145780));
        }

        void IVMLOM2bMainManagement.TalvoZoConnectionSessionEnded()
        {
            DebugOut(EmbeddedAssemblies.R.B(145791));
            SetHSSessionAliveError(0, EmbeddedAssemblies.R.B(145820));
        }

        /// <summary>
        /// Trace only: the dial result is not written into the state.
        /// </summary>
        void IVMLOM2bMainManagement.SuccessfullDialOccurred(VMConnectionType Type, VMWLanBssidType bssidType, string ProfileName)
        {
            DebugOut(EmbeddedAssemblies.R.B(145831), 
                Type.ToString(),
                bssidType.ToString(), 
                ProfileName
                );
        }

        void IVMLOM2bMainManagement.CurrentDialAttemptFailed(VMConnectionType Type)
        {
            DebugOut(EmbeddedAssemblies.R.B(145904), 
                Type.ToString()
                );
        }

        /// <summary>
        /// Applies the cut-off values only when they belong to the current best connection, matched
        /// by GetIdentifier4eConnectionType. For another connection it logs and returns the clone
        /// unchanged, so VMDViewRelevantEquals finds no difference and no event is raised.
        /// </summary>
        void IVMLOM2bMainManagement.SignalMobileVolume_CutOff(bool isCutOff, string cutOff_PassName, string cutOff_TotalChargeStr, string conn_Identifier4eConnectionType)
        {
            DebugOut(EmbeddedAssemblies.R.B(145955), 
                isCutOff.ToString(),
                cutOff_PassName,
                cutOff_TotalChargeStr,
                conn_Identifier4eConnectionType
                );

            DoWithStateChangeTracking((state) =>
                {
                    if(state.bestConnVMD != null && state.bestConnVMD.GetIdentifier4eConnectionType() == conn_Identifier4eConnectionType)
                    {
                        state.IsCutOff = isCutOff;
                        state.CutOff_LastPassName = cutOff_PassName;
                        state.CutOff_TotalChargeStr = cutOff_TotalChargeStr;
                    }
                    else
                    {
                        DebugOut(EmbeddedAssemblies.R.B(170163), 
                            isCutOff.ToString(), cutOff_PassName, cutOff_TotalChargeStr
                            , conn_Identifier4eConnectionType
                            );
                    }
                    return state;
                }, EmbeddedAssemblies.R.B(146064));
        }

        /// <summary>
        /// Same guard as the cut-off signal: Perc80Shown is set only when the identifier matches
        /// the best connection's; otherwise the value is logged and dropped.
        /// </summary>
        void IVMLOM2bMainManagement.SignalMobileVolume_Perc80Shown(bool perc80Shown,
                                                                   string conn_Identifier4eConnectionType)
        {
            DebugOut(EmbeddedAssemblies.R.B(146115),
                     perc80Shown.ToString(),
                     conn_Identifier4eConnectionType
            );

            DoWithStateChangeTracking((state) =>
            {
                if (state.bestConnVMD != null &&
                    state.bestConnVMD.GetIdentifier4eConnectionType() == conn_Identifier4eConnectionType)
                {
                    state.Perc80Shown = perc80Shown;
                }
                else
                {
                    DebugOut(EmbeddedAssemblies.R.B(170379),
                             perc80Shown.ToString(),
                             conn_Identifier4eConnectionType
                    );
                }
                return state;
            }, EmbeddedAssemblies.R.B(146214));
        }

        /// <summary>
        /// Notification permission starts as true in CreateInitialState and changes only through
        /// tracked changes such as this one.
        /// </summary>
        void IVMLOM2bMainManagement.EnableNotifications(bool bEnable)
        {
            DoWithStateChangeTracking((state) =>
            {
                state.IsNotificationAllowed = bEnable;
                return state;
            }, EmbeddedAssemblies.R.B(146275));
        }

        /// <summary>
        /// RouterTransferRateScanning is not among the traced fields, so a change to it writes no
        /// diff line; whether it reaches subscribers depends on VMDViewRelevantEquals.
        /// </summary>
        void IVMLOM2bMainManagement.SetRouterTransferRateScanning(bool on)
        {
            DoWithStateChangeTracking((state) =>
            {
                state.RouterTransferRateScanning = on;
                return state;
            }, EmbeddedAssemblies.R.B(146314));
        }

        #endregion Methods

        #endregion IVMLOM2bMainManagement.Implementation

        #region State- and Eventing- adjustments

        #region Initial state

        /// <summary>
        /// Builds the first snapshot. When a model exists, it gathers the current best-route data
        /// with a null SpeedstickLTEIV list, because no state exists yet to read the list from. The
        /// assignment to _CurrentState happens under the state lock.
        /// </summary>
        private void InitializeMainState(IAppBaseData appBaseData, ModelMain modelMain, IConfiguration config)
        {
            UpdateAppState? appState = null;
            bool? inetAvailability = null;
            if (modelMain != null)
            {
                inetAvailability = modelMain.InetAvailabilityState;
                var updateState = GetAppState4Updating(() => null);
                updateState.INetAvailable = inetAvailability.HasValue ? (bool?)null : false;
                appState = updateState;
            }

            DebugOut(EmbeddedAssemblies.R.B(146367));
            System.Threading.Monitor.Enter(_monitorLock_CurrentState);
            try
            {
                _CurrentState = CreateInitialState(inetAvailability, appBaseData, appState, config);
                DebugOut(EmbeddedAssemblies.R.B(146448), _CurrentState.ToString());
            }
            finally
            { System.Threading.Monitor.Exit(_monitorLock_CurrentState); }
            DebugOut(EmbeddedAssemblies.R.B(146497));
        }

        /// <summary>
        /// Creates a fresh state: the autostart flag, base data from appBaseData, hotspot defaults
        /// when a config exists, then the six best-route fields from appState through Update_all4.
        /// IsNotificationAllowed is set to true last, after every other branch.
        /// </summary>
        private VMDMain_Managing CreateInitialState(bool? inetAvailability, IAppBaseData appBaseData, UpdateAppState? appState, IConfiguration config)
        {
            var state = new VMDMain_Managing();
            state.WasAppAutostarted = this._AppWasAutostarted;

            state.AppBaseData = new VMDAppBaseData();
            state.AppBaseData.FillBaseData(appBaseData);

            if(config != null)
            {
                var hotsData = new VMDHotspotDefaultConfiguration();
                hotsData.FillFromConfig(config.HotspotDefaultConfig);
                state.HotspotDefaultConfig = hotsData;
            }

            if(appState != null)
            {
                DebugOut(EmbeddedAssemblies.R.B(146578));
                state = Update_all4(state, appState.Value);
            }
            else
            { state.INetAvailable = inetAvailability.HasValue ? (bool?)null : false; }

            state.IsNotificationAllowed = true;

            return state;
        }

        #endregion Initial state

        #region _MainStateChanged

        /// <summary>
        /// Backing event for the explicit interface event; RaiseMainStateChange invokes it, and
        /// DoWithStateChangeTracking queues that call on the GUI dispatcher.
        /// </summary>
        private event EventHandler<VMDMainStateEventArgs> _MainStateChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a call on null.
        /// </summary>
        private void RaiseMainStateChange(VMDMain newState, VMDMain oldState)
        {
            var handler = _MainStateChanged;
            if (handler != null)
            {
                handler(this, new VMDMainStateEventArgs(newState, oldState));
            }
        }

        #endregion _MainStateChanged

        #region _WlanConnectoidsChanged

        private event EventHandler<WlanConnectoidsEventArgs> _WlanConnectoidsChanged;

        /// <summary>
        /// Raised synchronously on the thread running DoRefreshWlanList, right after the new list
        /// is published, with the same list object.
        /// </summary>
        private void RaiseWlanConnectoidsChange(List<VMDConnection> wlanConnectoids)
        {
            var handler = _WlanConnectoidsChanged;
            if(handler != null)
            {
                handler(this, new WlanConnectoidsEventArgs(wlanConnectoids));
            }
        }

        #endregion _WlanConnectoidsChanged

        #region modelMain_InetAvailabilityStateChanged Eventing

        /// <summary>
        /// Logs the new tri-state value and queues the best-route rebuild on the work dispatcher,
        /// so the model's event thread does not wait for the state lock.
        /// </summary>
        private void modelMain_InetAvailabilityStateChanged(object sender, InetAvailabilityStateArgs e)
        {
            DebugOut(EmbeddedAssemblies.R.B(146649), 
                e.NewState == true ? EmbeddedAssemblies.R.B(146769) : (e.NewState == false ? EmbeddedAssemblies.R.B(127013) : EmbeddedAssemblies.R.B(146762)));

            DoAsyncTryCatched(EmbeddedAssemblies.R.B(146778), () =>
                {
                    InetAvailabilityStateChanged(e.NewState, e.OldState);
                });
        }

        #endregion modelMain_InetAvailabilityStateChanged Eventing

        #region modelMain_INetAvailableStateChanged Eventing

        /// <summary>
        /// One-shot handler that unsubscribes itself on its first run in either branch. When
        /// _lasobleNorState is unset or the current state has no INetAvailable value, it replays
        /// the change through InetAvailabilityStateChanged with a synthesized previous value.
        /// </summary>
        private void modelMain_INetAvailableStateChanged(object sender, MISCBCustomEventArgs<bool?> e)
        {
            DebugOut(EmbeddedAssemblies.R.B(146835), 
                e.Data == true ? EmbeddedAssemblies.R.B(146769) : (e.Data == false ? EmbeddedAssemblies.R.B(127013) : EmbeddedAssemblies.R.B(146762)));
            bool? newState = e.Data;

            DoAsyncTryCatched(EmbeddedAssemblies.R.B(146942), () =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(170605));
                    DoWithStateChangeTracking((state) =>
                        {
                            if(!_lasobleNorState.HasValue || _CurrentState == null || !_CurrentState.INetAvailable.HasValue)
                            {
                                DebugOut(EmbeddedAssemblies.R.B(170747), 
                                    _lasobleNorState.HasValue ? _lasobleNorState.Value.ToString() : EmbeddedAssemblies.R.B(140415),
                                    _CurrentState != null ? (_CurrentState.INetAvailable.HasValue ? _CurrentState.INetAvailable.Value.ToString() : EmbeddedAssemblies.R.B(170901)) : EmbeddedAssemblies.R.B(140415)
                                    );
                                // The synthesized previous value is the opposite of the new one:
                                // new true gives false, new false gives true, and new null gives
                                // null.
                                var simulatedNewStateOnLastRun = newState.HasValue ? new bool?(newState.Value == true ? false : true) : null;
                                DebugOut(EmbeddedAssemblies.R.B(170922), _CurrentState.INetAvailable.ToString(), simulatedNewStateOnLastRun);
                                // This nested call takes the state lock again on the same thread,
                                // which Monitor allows, and publishes its own change before this
                                // callback returns.
                                InetAvailabilityStateChanged(newState, simulatedNewStateOnLastRun);
                                _modelMain.INetAvailableStateChanged -= modelMain_INetAvailableStateChanged;
                                // Returning a clone of the state just published makes the outer
                                // comparison find no view-relevant difference, so the outer call
                                // only traces and raises no second event.
                                state = _CurrentState.Clone();
                            }
                            else
                            { _modelMain.INetAvailableStateChanged -= modelMain_INetAvailableStateChanged; }
                            return state;
                        }, EmbeddedAssemblies.R.B(146942));
                });
        }

        #endregion modelMain_INetAvailableStateChanged Eventing

        #region State change helpers

        /// <summary>
        /// Queues act on _toRunOn, or on the calling thread's dispatcher when Start has not stored
        /// one. Only failures while queueing are caught and logged; an exception thrown later by
        /// act surfaces on that dispatcher.
        /// </summary>
        private void DoAsyncTryCatched(string label, Action act)
        {
            try
            {
                Dispatcher dispatcher = _toRunOn != null ? _toRunOn : Dispatcher.CurrentDispatcher;
                dispatcher.BeginInvoke(act, null);
            }
            catch (Exception ex)
            {
                DebugOut(EmbeddedAssemblies.R.B(146993), label, ex.ToString());
            }
        }

        /// <summary>
        /// The single path for state changes. It waits for the state lock for up to timeout
        /// milliseconds, where -1 waits forever, and gives up with a trace line if the lock is not
        /// obtained. It also does nothing before InitializeMainState has run. act receives a clone
        /// and returns the state to keep.
        /// </summary>
        private void DoWithStateChangeTracking(Func<VMDMain_Managing, VMDMain_Managing> act, string label, int timeout = -1)
        {
            bool lockTaken = false;
            System.Threading.Monitor.TryEnter(_monitorLock_CurrentState, timeout, ref lockTaken);
            if (!lockTaken)
            {
                DebugOut(EmbeddedAssemblies.R.B(147016), label);
                return;
            }
            try
            {
                if (_CurrentState == null)
                {
                    DebugOut(EmbeddedAssemblies.R.B(147182), label);
                    return;
                }

                // act works on a clone, so its edits reach the published state only if this method
                // adopts the returned object below.
                var newState = act(_CurrentState.Clone());
                // A change only in fields that VMDViewRelevantEquals ignores is discarded together
                // with the clone, because _CurrentState is replaced only when this test finds a
                // difference.
                if (!newState.VMDViewRelevantEquals(_CurrentState))
                {
                    var oldState = _CurrentState;
                    diffCounter++;
                    // Traces before the swap, comparing the outgoing snapshot with the one about
                    // to replace it.
                    TraceDiffs(oldState, newState, String.Format(EmbeddedAssemblies.R.B(147289), diffCounter.ToString()));
                    _CurrentState = newState;
                    // Without a GUI dispatcher the state is still replaced, but no event is
                    // raised.
                    if (_GuiDispatcher != null)
                    {
                        // The event is queued to the GUI thread and runs after the lock is
                        // released, so a handler may find _CurrentState already newer than the
                        // newState it receives.
                        _GuiDispatcher.BeginInvoke(new Action(() => RaiseMainStateChange(newState, oldState)), new object[0]);
                    }
                }
                else
                {
                    diffCounter++;
                    // No view-relevant change: the trace still runs under a different label and
                    // lists fields that differ only in ways VMDViewRelevantEquals ignores.
                    TraceDiffs(_CurrentState, newState, String.Format(EmbeddedAssemblies.R.B(147338), diffCounter.ToString()));
                }
            }
            finally
            { System.Threading.Monitor.Exit(_monitorLock_CurrentState); }
        }

        /// <summary>
        /// Rebuilds the hotspot default configuration from _config inside a tracked change, so the
        /// usual diff trace and event apply.
        /// </summary>
        private void Update_Config_HotspotData()
        {
            DoWithStateChangeTracking((state) =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(149118));
                    return Update_Config(state);
                }, EmbeddedAssemblies.R.B(147399));
        }

        /// <summary>
        /// Replaces the configuration object instead of editing the old one, so the trace compares
        /// two separate instances and the previous snapshot keeps its own.
        /// </summary>
        private VMDMain_Managing Update_Config(VMDMain_Managing state)
        {
            var hotsData = new VMDHotspotDefaultConfiguration();
            hotsData.FillFromConfig(_config.HotspotDefaultConfig);
            state.HotspotDefaultConfig = hotsData;
            return state;
        }

        /// <summary>
        /// Collects the best-route data before taking the state lock, reading the current
        /// SpeedstickLTEIV list through CurrentMainState, then applies the result with Update_all4
        /// in one tracked change.
        /// </summary>
        private void InetAvailabilityStateChanged(bool? iNetAvail, bool? lastINetAvail)
        {
            var appState = GetAppState4Updating(() => ((IVMLOM2bMainManagement)this).CurrentMainState.SpeedstickLTEIV_Guids);
            DoWithStateChangeTracking((state) =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(171058));
                    return Update_all4(state, appState);
                }, EmbeddedAssemblies.R.B(146778));
        }

        /// <summary>
        /// Same rebuild as InetAvailabilityStateChanged, started by a connection change; the model
        /// is queried again, not the signalled object.
        /// </summary>
        private void Update_CMIOBConnectionChanged(CMIOB_Connection signaller)
        {
            var appState = GetAppState4Updating(() => ((IVMLOM2bMainManagement)this).CurrentMainState.SpeedstickLTEIV_Guids);
            DoWithStateChangeTracking((state) =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(171149));
                    return Update_all4(state, appState);
                }, EmbeddedAssemblies.R.B(147450));
        }

        /// <summary>
        /// Only AdapterStateValues.L3IP_Up yields true. Every other adapter state yields false.
        /// </summary>
        private bool ConnectionStateFrom(CMIOB_Adapter adapt)
        {
            bool result = false;
            switch (adapt.AdapterState)
            {
                case AdapterStateValues.L3IP_Up:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same rebuild, started by an adapter change.
        /// </summary>
        private void Update_CMIOBAdapterChanged(CMIOB_Adapter signaledAdapter)
        {
            var appState = GetAppState4Updating(() => ((IVMLOM2bMainManagement)this).CurrentMainState.SpeedstickLTEIV_Guids);
            DoWithStateChangeTracking((state) =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(171242));
                    return Update_all4(state, appState);
                }, EmbeddedAssemblies.R.B(147509));
        }

        /// <summary>
        /// Same rebuild, started by a TR-64 router change.
        /// </summary>
        private void Update_CMIOBTR64RouterChanged(CMIOB_TR64Router cMIOB_TR64Router)
        {
            var appState = GetAppState4Updating(() => ((IVMLOM2bMainManagement)this).CurrentMainState.SpeedstickLTEIV_Guids);
            DoWithStateChangeTracking((state) =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(171329));
                    return Update_all4(state, appState);
                }, EmbeddedAssemblies.R.B(147562));
        }

        /// <summary>
        /// Copies the six best-route fields from the gathered struct into the clone and returns it;
        /// the WLAN flags and other fields keep their values.
        /// </summary>
        private VMDMain_Managing Update_all4(VMDMain_Managing state, UpdateAppState appState)
        {
            state.INetAvailable = appState.INetAvailable;
            state.bestConnVMD = appState.bestConnVMD;
            state.WLAN_CaptivePortalAddr = appState.WLAN_CaptivePortalAddr;
            state.BestRouteConnected = appState.BestRouteConnected;
            state.bestRtrVMD = appState.bestRtrVMD;
            state.nonTR64GW_HttpInfo = appState.nonTR64GW_HttpInfo;
            return state;
        }

        #endregion State change helpers

        #region misCB_InfoCMIOB_Adapter_Changed Eventing

        /// <summary>
        /// Ignored until the initial state exists. Otherwise it marks the WLAN list for refresh and
        /// queues the best-route rebuild on the work dispatcher.
        /// </summary>
        private void misCB_InfoCMIOB_Adapter_Changed(object sender, MISCBCustomEventArgs<CMIOB_Adapter> e)
        {
            if (_CurrentState == null)
            { return; }

            // Marking the list comes before queueing, so the list is still rebuilt on a timer tick
            // even if queueing fails.
            _completeListRefreshTimer.RefreshNeeded = true;
            DoAsyncTryCatched(EmbeddedAssemblies.R.B(148932), () => Update_CMIOBAdapterChanged(e.Data));
        }

        #endregion misCB_InfoCMIOB_Adapter_Changed Eventing

        #region misCB_InfoCMIOB_Connection_Changed Eventing

        /// <summary>
        /// Connection changes affect both the WLAN list and the best route, so both are refreshed.
        /// </summary>
        private void misCB_InfoCMIOB_Connection_Changed(object sender, MISCBCustomEventArgs<CMIOB_Connection> e)
        {
            if (_CurrentState == null)
            { return; }

            _completeListRefreshTimer.RefreshNeeded = true;
            DoAsyncTryCatched(EmbeddedAssemblies.R.B(148983), () => Update_CMIOBConnectionChanged(e.Data));
        }

        #endregion misCB_InfoCMIOB_Connection_Changed Eventing

        #region misCB_InfoCMIOB_TR64Router_Changed Eventing

        /// <summary>
        /// Router changes only rebuild the best-route data; they do not mark the WLAN list for
        /// refresh.
        /// </summary>
        private void misCB_InfoCMIOB_TR64Router_Changed(object sender, MISCBCustomEventArgs<CMIOB_TR64Router> e)
        {
            if (_CurrentState == null)
            { return; }

            DoAsyncTryCatched(EmbeddedAssemblies.R.B(148983), () => Update_CMIOBTR64RouterChanged(e.Data));
        }

        #endregion misCB_InfoCMIOB_TR64Router_Changed Eventing

        #region misCB_InfoCMIOB_WLanBssid_Changed Eventing

        /// <summary>
        /// BSSID changes only mark the WLAN list; the rebuild happens in the list timer's Refresh
        /// handler, not on this thread.
        /// </summary>
        private void misCB_InfoCMIOB_WLanBssid_Changed(object sender, MISCBCustomEventArgs<CMIOB_WLanBssid> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;            
        }

        #endregion misCB_InfoCMIOB_WLanBssid_Changed Eventing

        #region _config_HotspotData_StatusChanged

        /// <summary>
        /// Queues the configuration refresh on the work dispatcher, so the configuration's event
        /// thread does not take the state lock.
        /// </summary>
        private void _config_HotspotData_StatusChanged(object sender, EventArgs e)
        {
            DoAsyncTryCatched(EmbeddedAssemblies.R.B(149040), () =>
                {
                    DebugOut(EmbeddedAssemblies.R.B(149118));
                    Update_Config_HotspotData();

                });
        }

        #endregion _config_HotspotData_StatusChanged

        #region Debug Helpers

        /// <summary>
        /// Calls are kept only in builds that define DEBUG_OUTEX_LIST; it formats the message and
        /// forwards it to DebugOut.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUTEX_LIST")]
        private void DebugOutExList(string str, params object[] args)
        {
            DebugOut(String.Format(str, args));
        }

        /// <summary>
        /// Formats with String.Format and forwards to the single-string overload. Calls with no
        /// extra arguments bind directly to that overload, so braces in such messages are not
        /// treated as placeholders.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private void DebugOut(string str, params object[] args)
        {
            DebugOut(String.Format(str, args));
        }

        /// <summary>
        /// Writes the message with a fixed resource prefix through OutputHelper.WriteLine; calls
        /// are kept only where DEBUG_OUT is defined, which the #define at the top of this file
        /// does.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private void DebugOut(string str)
        {
            OutputHelper.WriteLine(EmbeddedAssemblies.R.B(149107) + str);
        }

        #endregion Debug Helpers

        #region Update state automatically

        /// <summary>
        /// Gathers best-route data from ModelMain without touching _CurrentState: internet
        /// availability, the best connection as a VMDConnection, the WAN captive portal address,
        /// whether the best route is connected, and router or gateway details. UpdateAppState is a
        /// struct, so the helpers that fill it take it by ref.
        /// </summary>
        private UpdateAppState GetAppState4Updating(Func<List<Guid>> getSpeedstickLTEIV_Guids)
        {
            UpdateAppState result = new UpdateAppState();

            result.INetAvailable = _modelMain.InetAvailabilityState;

            // The default internet connection drives everything below; null means there is no best
            // route.
            var cm_conn = _modelMain.MisMain(mm => mm.GetDefaultInetConnection());
            VMDConnection state_bestConnVMD;
            // The SpeedstickLTEIV list is fetched once here and handed to SetBestRouteConnection
            // for the LAN adapter check.
            SetBestRouteConnection(out state_bestConnVMD, getSpeedstickLTEIV_Guids(), cm_conn);
            result.bestConnVMD = state_bestConnVMD;

            var wan_conn = _modelMain.MisMain(mm => mm.GetWANConnection());
            if (wan_conn != null)
            {
                var wan_asintfc = CMIOB_Connection.GetAs(wan_conn);
                result.WLAN_CaptivePortalAddr = wan_asintfc.WAN_CaptivePortalAddr;
            }
            else
            {
                // Without a WAN connection the address is an empty string, not null.
                result.WLAN_CaptivePortalAddr = "";
            }         
    
            #region BestRoute

            bool bestRouteIsConnected = false;
            if (cm_conn != null)
            {
                bestRouteIsConnected = _modelMain.MisMain(mm => mm.IsCMIOB_ConnectionEstablished(cm_conn));
                // For LAN, the established check is overridden: the route counts as connected only
                // when the connection is signalled and its LAN adapter is at L3IP_Up. Example: a
                // signalled LAN whose adapter is in any other state counts as not connected, even
                // if IsCMIOB_ConnectionEstablished returned true.
                if(cm_conn.eConnectionType == ConnectionType.LAN)
                {
                    bestRouteIsConnected = cm_conn.isSignaled ? cm_conn.LanAdapterState == AdapterStateValues.L3IP_Up : false;
                }
                result.BestRouteConnected = bestRouteIsConnected;

                // Router details are gathered only for a connected best route of type Router,
                // WLAN, LAN or MBN; any other type leaves the router and gateway fields at their
                // struct defaults.
                if(bestRouteIsConnected)
                {
                    switch(cm_conn.eConnectionType)
                    {
                        case ConnectionType.Router:
                        case ConnectionType.WLAN:
                        case ConnectionType.LAN:
                        case ConnectionType.MBN:
                            {
                                var rtrOnBestConn = _modelMain.MisMain(mm => mm.GetGatewayTR64RouterForConnection(cm_conn));
                                // A TR-64 router that passes IsSpeedport or IsFritzBox becomes the
                                // router state, and nonTR64GW_HttpInfo stays unset.
                                if (rtrOnBestConn != null && (rtrOnBestConn.IsSpeedport() || rtrOnBestConn.IsFritzBox()))
                                {
                                    var cMIOB_Adapter = _modelMain.MisMain(mm => mm.GetAdapter4TR64Router(rtrOnBestConn));                            
                                    SetRouter2State(ref result, rtrOnBestConn, cMIOB_Adapter);
                                }
                                else
                                {
                                    // Otherwise the router state is cleared and the gateway's HTTP
                                    // info is recorded, unless IPMacHelper identifies the gateway
                                    // as a FritzBox, in which case it stays unset. A gateway with
                                    // no IPMac object records null.
                                    SetRouter2State(ref result, null, null);
                                    CMIOB_IPMac cMIOB_IPMac = _modelMain.MisMain(mm => mm.GetGWIPMacForConnection(cm_conn));
                                    if (!MCommon.Helper.IPMacHelper.IsFritzBox(cMIOB_IPMac))
                                    {
                                        var httpInfo = cMIOB_IPMac != null ? cMIOB_IPMac.HttpInfo : null;
                                        SetBestRouteGatewayIdent(ref result, httpInfo);
                                    } 
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A best route that is not connected clears the router state;
                    // nonTR64GW_HttpInfo keeps its default null.
                    SetRouter2State(ref result, null, null);
                }
            }
            else
            {
                // No best connection: BestRouteConnected becomes null rather than false, and any
                // gateway TR-64 router the model can find fills the router state, with its adapter
                // returned through the out parameter.
                result.BestRouteConnected = null;
                SetBestRouteGatewayIdent(ref result, null);
                CMIOB_Adapter arbitraryAdapter = null;
                var arbitraryRtr = _modelMain.MisMain(mm => mm.GetArbitraryGatewayTR64Router(out arbitraryAdapter));
                SetRouter2State(ref result, arbitraryRtr, arbitraryAdapter);
            }
            #endregion BestRoute

            return result;                 
        }

        void SetBestRouteGatewayIdent(ref UpdateAppState state, HttpInfo HttpInfo)
        {
            state.nonTR64GW_HttpInfo = HttpInfo;
        }

        /// <summary>
        /// Builds the VMDConnection for the best connection, choosing the fill method by connection
        /// type, then adds the connection's own data and, if GetEstablishedConnectionsFromNM lists
        /// a matching connection, that data last. A null conn yields null. Lookups that find
        /// nothing only log, so the entry may hold just the connection data.
        /// </summary>
        public void SetBestRouteConnection(out VMDConnection state_bestConnVMD, List<Guid> SpeedstickLTEIV_Guids, CMIOB_Connection conn)
        {
            if(conn != null)
            {
                VMDConnection conVMD = new VMDConnection();
                switch(conn.eConnectionType)
                {
                    case ConnectionType.WLAN:
                        MACAddress noWlanInfo = new MACAddress(new byte[6] { 0, 0, 0, 0, 0, 0 });
                        var cMIOB_WLanBssid = _modelMain.MisMain(misMain => misMain.GetWLanBssid4BssidAndDeviceGuid(conn.WLANBSSID_Key, conn.WLANorRtrDeviceID));

                        // A BSSID key equal to noWlanInfo takes the third-party fill path and
                        // leaves the switch without using the looked-up BSSID.
                        if (conn.WLANBSSID_Key.Equals(noWlanInfo))
                        {
                            conVMD.FillFromCMIOB_Connection_WLANThirdParty(conn);
                            break;
                        }

                        if (cMIOB_WLanBssid == null)
                        {
                            DebugOut(EmbeddedAssemblies.R.B(147726), conn.WLANorRtrDeviceID);
                            break;
                        }

                        CMIOB_WLanProfile cMBI_WLanProfile = null;
                        // A profile is searched by name only when the BSSID has no matching
                        // profile of its own. A found profile fills the entry, with the BSSID and
                        // channel list taken from the BSSID object; otherwise the BSSID fills it.
                        if (cMIOB_WLanBssid.MatchingProfile == Fendavel.MSystemHlp.WLAN.WlanMatchType.None)
                        {
                            cMBI_WLanProfile = _modelMain.MisMain(misMain => misMain.GetWLanProfile4ProfName(conn.AdapterGUID, conn.WLANProfile, true));
                        }
                        if (cMBI_WLanProfile != null)
                        {
                            conVMD.FillFromCMIOB_WLanProfile(cMBI_WLanProfile);
                            conVMD.WLANBSSID = cMIOB_WLanBssid.Bssid;
                            conVMD.FillWLANChannels(cMIOB_WLanBssid.ChannelList);
                        }
                        else
                        {
                            conVMD.FillFromCMIOB_WLanBssid(cMIOB_WLanBssid);
                        }
                        break;

                    case ConnectionType.LAN:
                        {
                            // A missing adapter only logs; the entry then holds only the
                            // connection data added after the switch.
                            var cMIOB_Adapter = _modelMain.MisMain(misMain => misMain.GetAdapter(conn.AdapterGUID, true));
                            if (cMIOB_Adapter == null)
                            {
                                DebugOut(EmbeddedAssemblies.R.B(147862), conn.AdapterGUID);
                                break;
                            }
                            conVMD.FillFromCMIOB_Adapter(cMIOB_Adapter);
                            // LAN adapters are also checked for the SpeedstickLTEIV device, which
                            // may add the adapter GUID to the state later from a background
                            // thread.
                            TestCheck4SpeedstickLTEIV(SpeedstickLTEIV_Guids, cMIOB_Adapter);
                        }
                        break;
                    case ConnectionType.MBN:
                        {
                            var cMIOB_MBDevices = _modelMain.MisMain(misMain =>
                                                                     misMain.GetMBDeviceObjects(
                                                                                                e =>
                                                                                                    e.isSignaled &&
                                                                                                    e.InterfaceGUID ==
                                                                                                    conn.AdapterGUID)
                            );
                            if (cMIOB_MBDevices == null)
                            { DebugOut(EmbeddedAssemblies.R.B(147998), conn.AdapterGUID); }
                            else
                            {
                                var mbDevices = new List<CMIOB_MBDevice>(cMIOB_MBDevices);
                                // The first signalled device in Detected visibility fills the
                                // entry; the adapter fetched below then supplies the connection
                                // state.
                                conVMD.FillFromCMIOB_MBDevice(mbDevices.FirstOrDefault(e => e.isSignaled && e.Visibility == Visibility.Detected));
                            }
                            var cMIOB_Adapter = _modelMain.MisMain(misMain => misMain.GetAdapter(conn.AdapterGUID, true));
                            if (cMIOB_Adapter == null)
                            { DebugOut(EmbeddedAssemblies.R.B(148130), conn.AdapterGUID); }
                            else
                            { conVMD.SetConnectionStateFrom(cMIOB_Adapter); }

                        }
                        break;
                    case ConnectionType.Router:
                        break;
                }
                // Runs for every type, including Router, which has no type-specific fill of its
                // own.
                conVMD.AddFromCMIOB_Connection(conn);
                state_bestConnVMD = conVMD;

                // Data from GetEstablishedConnectionsFromNM is applied last, after the connection
                // data, and only for an entry that CompareToCMIOB_Connection matches.
                var estabConArray = _modelMain.GetEstablishedConnectionsFromNM();
                if (estabConArray != null)
                {
                    var connectedOne = estabConArray.FirstOrDefault(cone => cone.CompareToCMIOB_Connection(conn));
                    if (connectedOne != null)
                    {
                        conVMD.FillFromMConnection(connectedOne);
                    }
                }
            }
            else
            { state_bestConnVMD = null; }
        }

        /// <summary>
        /// Runs at most one SpeedstickLTEIV check at a time. TryEnter returns at once if a probe
        /// holds the lock, so the caller never waits. A cheap name check comes first; only an
        /// adapter not yet listed and with a parseable first IPv4 gateway starts a background
        /// probe. On success the probe adds the adapter GUID to the state.
        /// </summary>
        private void TestCheck4SpeedstickLTEIV(List<Guid> SpeedstickLTEIV_Guids, CMIOB_Adapter adapt)
        {
            if(System.Threading.Monitor.TryEnter(_monitorLock_SpeedstickLTEIVTestRunning))
            {
                try
                {
                    if(SELROLIASpeedstickLTEIV.CheckSpeedstickLTEIV(adapt.Name))
                    {
                        // A null list counts as empty, as it is during InitializeMainState.
                        if(SpeedstickLTEIV_Guids == null || !SpeedstickLTEIV_Guids.Contains(adapt.AdapterGUID))
                        {
                            // Only the first gateway is tried; an empty or unparsable one ends the
                            // check without probing.
                            var gateway = adapt.DefaultIPGatewayIPv4.FirstOrDefault(e => true);
                            if (string.IsNullOrEmpty(gateway))
                            { return; }
                            System.Net.IPAddress gateway2;
                            if (!System.Net.IPAddress.TryParse(gateway, out gateway2))
                            { return; }

                            Common.ThreadingHelper.DoAsyncInOwnBGThread(() =>
                            {
                                bool bSpeedstickLTEIV = false;
                                // Blocks until the outer TryEnter owner exits, so the probe runs
                                // under the lock and blocks further checks while it runs.
                                System.Threading.Monitor.Enter(_monitorLock_SpeedstickLTEIVTestRunning);
                                try
                                { bSpeedstickLTEIV = SELROLIASpeedstickLTEIV.IsSpeedstickLTEIV(adapt.Name, gateway2); }
                                finally
                                { System.Threading.Monitor.Exit(_monitorLock_SpeedstickLTEIVTestRunning); }

                                if(bSpeedstickLTEIV)
                                {
                                    DoWithStateChangeTracking((state2) =>
                                    {
                                        DebugOut(EmbeddedAssemblies.R.B(171422));
                                        // Checked again inside the tracked change, because another
                                        // probe may have added the GUID since the list passed in
                                        // was read.
                                        if(!state2.FindGuidInSpeedstickLTEIV_Guids(adapt.AdapterGUID))
                                        {
                                            bool bValAdded = state2.AddGuid2SpeedstickLTEIV_Guids(adapt.AdapterGUID);
                                        }
                                        return state2;
                                    }, EmbeddedAssemblies.R.B(171513));
                                }
                            }, EmbeddedAssemblies.R.B(148274));
                        }
                    }
                }
                finally
                { System.Threading.Monitor.Exit(_monitorLock_SpeedstickLTEIVTestRunning); }
            }
        }

        /// <summary>
        /// Prevents overlapping list rebuilds if the timer raises Refresh again while a rebuild is
        /// still running.
        /// </summary>
        private readonly object _reentranceTimerEventLock = new object();

        /// <summary>
        /// A tick that finds a rebuild in progress returns immediately. RefreshNeeded is cleared
        /// only after a successful rebuild, so a failure leaves it set.
        /// </summary>
        private void _completeListRefreshTimer_Refresh(object sender, EventArgs e)
        {
            if(!System.Threading.Monitor.TryEnter(_reentranceTimerEventLock))
            { return; }
            try
            {
                DoRefreshWlanList();
                _completeListRefreshTimer.RefreshNeeded = false;
            }
            catch (Exception ex)
            {
                DebugOut(String.Format(EmbeddedAssemblies.R.B(148315), ex.ToString()));
            }
            finally
            { System.Threading.Monitor.Exit(_reentranceTimerEventLock); }
        }

        /// <summary>
        /// Polls airplane mode and sets RefreshNeeded back to true after each successful poll; when
        /// DoRefreshAirplaneMode throws, the exception is logged and the flag is not set here.
        /// </summary>
        private void _airplaneModeRefreshTimer_Refresh(object sender, EventArgs e)
        {
            try
            {
                DoRefreshAirplaneMode();
                _airplaneModeRefreshTimer.RefreshNeeded = true;
            }
            catch (Exception ex)
            {                
                DebugOut(String.Format(EmbeddedAssemblies.R.B(148430), ex.ToString()));
            }
        }

        /// <summary>
        /// Public request to rebuild the list; the work happens in the list timer's Refresh
        /// handler.
        /// </summary>
        public void RefreshWlanList()
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        /// <summary>
        /// True when at least one Wlan or HotSpot entry is not Connected; null or empty gives
        /// false. Example: one connected WLAN and one disconnected hotspot gives true.
        /// </summary>
        bool MinOneConnectableWlan(List<VMDConnection> connectoids)
        {
            if(connectoids != null)
            {
                return connectoids.FirstOrDefault(one => 
                    (one.Type == VMConnectionType.Wlan || one.Type == VMConnectionType.HotSpot) &&
                    one.ConnState != VMConnectionState.Connected
                    ) != null;
            }
            return false;
        }
        
        /// <summary>
        /// Any entry at all counts as in range; null gives false.
        /// </summary>
        bool MinOneWlanInRange(List<VMDConnection> connectoids)
        {
            if (connectoids != null)
            { return (connectoids.Count > 0); }
            return false;
        }

        /// <summary>
        /// Keeps only real profile entries: no fake, hotspot or BrirenixFree entries, and only those
        /// where a profile exists. Null yields an empty list, so callers can use Count directly.
        /// </summary>
        public List<VMDConnection> OnlyProfilesInConnectoidsWLAN(List<VMDConnection> connectoids)
        {
            if(connectoids != null)
            { 
                return connectoids.FindAll(e => !e.is_Fake_HS_Profil && !e.IsHotSpot && !e.IsBrirenixFree && e.WLanProfileExists); 
            }
            return new List<VMDConnection>();
        }

        /// <summary>
        /// Picks among IsHotSpot entries by a score of Rssi plus 10000 for any HotSpotType other
        /// than Numeri and NonFakeSSID. Example: Fon at -80 scores 9920 and Numeri at -40 scores
        /// -40, so Fon wins. OrderByDescending is stable, so ties keep list order; no hotspot gives
        /// null.
        /// </summary>
        public VMDConnection GetPreferredHotspot(List<VMDConnection> connectoids)
        {            
            if (connectoids != null)
            {
                var availableHotspots = connectoids.FindAll(e => e.IsHotSpot);
                var hotspotWithHighesPriority = availableHotspots.OrderByDescending(p =>
                                                                                {
                                                                                    int calcPriority = 0;
                                                                                    if (p.HotSpotType != HotSpotFakeSSID.Numeri &&
                                                                                        p.HotSpotType != HotSpotFakeSSID.NonFakeSSID)
                                                                                    {
                                                                                        calcPriority += 10000;
                                                                                    }
                                                                                    calcPriority += p.Rssi;
                                                                                    return calcPriority;
                                                                                }).FirstOrDefault();
                return hotspotWithHighesPriority;
            }
            return null;
        }

        /// <summary>
        /// Strongest IsBrirenixFree entry by Rssi, first in list order on ties; null when there is
        /// none or when connectoids is null.
        /// </summary>
        public VMDConnection GetPreferredBrirenixFree(List<VMDConnection> connectoids)
        {
            if(connectoids != null)
            {
                var brirenixFrees = connectoids.FindAll(e => e.IsBrirenixFree);
                return brirenixFrees.OrderByDescending(p => p.Rssi).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the WLAN list from ModelMain snapshots of adapters, detected BSSIDs, detected
        /// profiles, signalled connections and established connections. It publishes the list under
        /// _lock_CurrentConnectoids, raises WlanConnectoidsChanged and then writes the derived
        /// flags into the state. Does nothing before Start has set _modelMain.
        /// </summary>
        private void DoRefreshWlanList()
        {
            if (_modelMain != null)
            {
                #region WiFi

                var wlanAdapters = _modelMain.MisMain(mm => mm.GetAdaptersOfType(NetwInterfaceTypeValues.Ethernet80211, true));
                // Complete list
                var wlanBssids = new List<CMIOB_WLanBssid>(_modelMain.MisMain(misMain => misMain.GetWLanBssidObjects(bss => bss.isSignaled && bss.Visibility == Visibility.Detected)));
                var wlanBssidArray = wlanBssids != null ? wlanBssids.ToArray() : null;
                var wlanProfiles = new List<CMIOB_WLanProfile>(_modelMain.MisMain(misMain => misMain.GetWLanProfileObjects(each => each.isSignaled && each.Visibility == Visibility.Detected && each.MatchingBssid == Fendavel.MSystemHlp.WLAN.WlanMatchType.None)));
                var wlanProfileArray = wlanProfiles != null ? wlanProfiles.ToArray() : null;
                var connectionsOfAdapters = new List<CMIOB_Connection>(_modelMain.MisMain(misMain => misMain.GetConnectionObjects(each => each.isSignaled)));
                var connections = connectionsOfAdapters != null ? connectionsOfAdapters.ToArray() : null;
                var establishedConnections = _modelMain.GetEstablishedConnectionsFromNM();

                bool minOneWlanBssidHotSpotAvailable, minOneHotSpotIsConnected, minOneWlanBssidBrirenixFreeAvailable, minOneBrirenixFreeIsConnected;
                var wlanConnectoids = CreateWlanConnectoids(wlanBssidArray, wlanAdapters, wlanProfileArray, connections, establishedConnections, out minOneWlanBssidHotSpotAvailable, out minOneHotSpotIsConnected, out minOneWlanBssidBrirenixFreeAvailable, out minOneBrirenixFreeIsConnected);
                lock (_lock_CurrentConnectoids)
                {
                    _CurrentConnectoids = wlanConnectoids;
                }
                // The event carries the same list object that CurrentConnectoidsWLAN now returns.
                RaiseWlanConnectoidsChange(wlanConnectoids);

                var wlanState = GetUpdateWlanListState(wlanConnectoids, wlanAdapters, minOneWlanBssidHotSpotAvailable, minOneHotSpotIsConnected, minOneWlanBssidBrirenixFreeAvailable, minOneBrirenixFreeIsConnected);
                // All fourteen WLAN fields are copied in one tracked change, so subscribers see
                // them switch together in a single event.
                DoWithStateChangeTracking((state) =>
                {
                    state.IsOneWlanConnectable = wlanState.IsOneWlanConnectable;
                    state.IsOneWlanInRange = wlanState.IsOneWlanInRange;
                    state.PreferredHotspot = wlanState.PreferredHotspot;
                    state.PreferredBrirenixFree = wlanState.PreferredBrirenixFree;
                    state.IsOneHotSpotAvailable = wlanState.IsOneHotSpotAvailable;
                    state.IsOneHotSpotConnected = wlanState.IsOneHotSpotConnected;
                    state.IsBrirenixFreeAvailable = wlanState.IsBrirenixFreeAvailable;
                    state.IsBrirenixFreeConnected = wlanState.IsBrirenixFreeConnected;
                    state.IsRadioEnabledOneWlan = wlanState.IsRadioEnabledOneWlan;
                    state.IsLastWlanAdapterDisabled = wlanState.IsLastWlanAdapterDisabled;
                    state.DisabledWlanAdapterGuid = wlanState.DisabledWlanAdapterGuid;
                    state.IsOneWlanAdapterActive = wlanState.IsOneWlanAdapterActive;
                    state.IsOnlyHotspotConnectable = wlanState.IsOnlyHotspotConnectable;
                    state.IsOnlyBrirenixFreeConnectable = wlanState.IsOnlyBrirenixFreeConnectable;
                    return state;
                }, EmbeddedAssemblies.R.B(148539));

                #endregion WiFi

            }
        }

        /// <summary>
        /// Derives the WLAN summary flags from the new list and the adapter array; the BSSID-based
        /// hotspot and BrirenixFree flags come from CreateWlanConnectoids.
        /// </summary>
        private UpdateWlanListState GetUpdateWlanListState(List<VMDConnection> wlanConnectoids, CMIOB_Adapter[] wlanAdapters, bool minOneWlanBssidHotSpotAvailable, bool minOneHotSpotIsConnected, bool minOneWlanBssidBrirenixFreeAvailable, bool minOneBrirenixFreeIsConnected)
        {
            UpdateWlanListState result = new UpdateWlanListState();

            result.IsOneWlanConnectable = MinOneConnectableWlan(wlanConnectoids);
            result.IsOneWlanInRange = MinOneWlanInRange(wlanConnectoids);
            result.PreferredHotspot = GetPreferredHotspot(wlanConnectoids);
            result.PreferredBrirenixFree = GetPreferredBrirenixFree(wlanConnectoids);

            bool onlyHotSpotsArePresent = false;
            bool onlyTKEntriesArePresent = false;
            // The "only" flags can be set only when no real profile entry exists. BrirenixFree
            // takes precedence: with both BrirenixFree and hotspot BSSIDs in range, only
            // IsOnlyBrirenixFreeConnectable becomes true.
            if(OnlyProfilesInConnectoidsWLAN(wlanConnectoids).Count <= 0)
            {
                // Only HotSpots or TKs
                if(minOneWlanBssidBrirenixFreeAvailable) { onlyTKEntriesArePresent = true; }
                else if(minOneWlanBssidHotSpotAvailable) { onlyHotSpotsArePresent = true; }
            }
            result.IsOneHotSpotAvailable = minOneWlanBssidHotSpotAvailable;
            result.IsOneHotSpotConnected = minOneHotSpotIsConnected;
            result.IsBrirenixFreeAvailable = minOneWlanBssidBrirenixFreeAvailable;
            result.IsBrirenixFreeConnected = minOneBrirenixFreeIsConnected;

            result.IsRadioEnabledOneWlan = GetRadioEnabledWlanAdapter(wlanAdapters) != null;

            var disabledWlanAdapter = GetDisabledWlanAdapter(wlanAdapters);
            // True only when no adapter is active, one of them is Disabled and the list is empty;
            // then that adapter's GUID is recorded, otherwise the GUID is cleared. Example: a
            // single Disabled adapter and no entries gives true with its GUID.
            result.IsLastWlanAdapterDisabled = disabledWlanAdapter != null && wlanConnectoids.Count == 0;
            if(result.IsLastWlanAdapterDisabled == true)
            { result.DisabledWlanAdapterGuid = disabledWlanAdapter.AdapterGUID; }
            else { result.DisabledWlanAdapterGuid = null; }
            // At least one adapter not in an inactive state; a null or empty array gives false.
            result.IsOneWlanAdapterActive = (wlanAdapters != null && wlanAdapters.Length > 0 && wlanAdapters.FirstOrDefault(p => !p.IsInactiveState()) != null);

            result.IsOnlyHotspotConnectable = onlyHotSpotsArePresent;
            result.IsOnlyBrirenixFreeConnectable = onlyTKEntriesArePresent;
            return result;            
        }

        /// <summary>
        /// Waits at most 20 milliseconds for the state lock; if another change holds it longer,
        /// this poll is skipped with a trace line.
        /// </summary>
        private void DoRefreshAirplaneMode()
        {
            DoWithStateChangeTracking((state) =>
                {
                    state.IsAirplaneMode = AirplaneMode.IsEnabled();
                    return state;
                }, EmbeddedAssemblies.R.B(148574), timeout: 20);
        }

        /// <summary>
        /// Returns the first Disabled adapter, but only when no adapter is active; an empty array
        /// passes the first test and then returns null.
        /// </summary>
        CMIOB_Adapter GetDisabledWlanAdapter(CMIOB_Adapter[] wlanAdapters)
        {
            CMIOB_Adapter result = null;
            if (wlanAdapters != null && wlanAdapters.FirstOrDefault(p => !p.IsInactiveState()) == null)
            { result = wlanAdapters.FirstOrDefault(p => p.AdapterState == AdapterStateValues.Disabled); }
            return result;
        }

        /// <summary>
        /// First adapter that is active and has its radio on; null when there is none.
        /// </summary>
        CMIOB_Adapter GetRadioEnabledWlanAdapter(CMIOB_Adapter[] wlanAdapters)
        {            
            CMIOB_Adapter result = null;
            if(wlanAdapters != null)
            { 
                result = wlanAdapters.FirstOrDefault(p => 
                    p.IsInactiveState() == false && p.IsRadioEnabled()); 
            }
            return result;            
        }

        /// <summary>
        /// Builds the WLAN list in three passes. Detected, signalled BSSIDs on active adapters
        /// become entries, with hotspot BSSIDs folded into one shared fake entry per fake key.
        /// Available non-hotspot profiles are added when no entry has their profile name. Real
        /// hotspot entries are then removed, and each fake entry left takes data from its strongest
        /// BSSID or is dropped.
        /// </summary>
        private List<VMDConnection> CreateWlanConnectoids(
            CMIOB_WLanBssid[] wlanBssids,
            CMIOB_Adapter[] wlanAdapters,
            CMIOB_WLanProfile[] wlanProfiles,
            CMIOB_Connection[] connections,
            MCommon.Container.MConnection[] establishedConnections,
            out bool minOneWlanBssidHotSpotAvailable,
            out bool minOneHotSpotIsConnected,
            out bool minOneWlanBssidBrirenixFreeAvailable,
            out bool minOneBrirenixFreeIsConnected
            )
        {
            var connectoids = new List<VMDConnection>();
            // The fake entries are shared objects reused across refreshes, so their connection
            // fields are reset before this run fills them again.
            ResetHotSpotFakeEntrys();

            minOneWlanBssidHotSpotAvailable = false;
            minOneHotSpotIsConnected = false;

            minOneWlanBssidBrirenixFreeAvailable = false;
            minOneBrirenixFreeIsConnected = false;

            if (wlanBssids != null)
            {               
                foreach (var each in wlanBssids)
                {   
                    // When no adapter array is available the adapter filter is skipped; otherwise
                    // the BSSID's adapter must exist in the array and be active.
                    if (each != null 
                        && (wlanAdapters != null ? wlanAdapters.Any(p => p.AdapterGUID == each.AdapterGuid && !p.IsInactiveState()) : true)
                        && each.isSignaled 
                        && each.Visibility == Visibility.Detected 
                        )
                    { AddBssid2Connectoids(ref connectoids, each, connections, establishedConnections, ref minOneWlanBssidHotSpotAvailable, ref minOneHotSpotIsConnected, ref minOneWlanBssidBrirenixFreeAvailable, ref minOneBrirenixFreeIsConnected); }
                }
            }

            if (wlanProfiles != null)
            {               
                foreach (var each in wlanProfiles)
                {                    
                    if (each != null
                        && (wlanAdapters != null ? wlanAdapters.Any(p => 
                                (p.AdapterGUID == each.DeviceGUID) && !p.IsInactiveState()
                            ) : true)
                        && each.isSignaled
                        && each.Visibility == Visibility.Detected
                        )
                    {
                        AddWlanProf2Connectoids(ref connectoids, each, wlanBssids, connections, establishedConnections, ref minOneWlanBssidHotSpotAvailable, ref minOneHotSpotIsConnected, ref minOneWlanBssidBrirenixFreeAvailable, ref minOneBrirenixFreeIsConnected);
                    }
                }
            }

            // Non-fake hotspot entries are collected first and removed in a second loop, because
            // removing from a List inside its own foreach throws.
            List<VMDConnection> tmp = new List<VMDConnection>();
            foreach(var conn in connectoids)
            {
                if(conn.IsHotSpot && !conn.is_Fake_HS_Profil)
                { tmp.Add(conn); }
            }
            foreach(var conn in tmp)
            { bool bVal = connectoids.Remove(conn); }

            // Walks every enum value from IPhone through Numeri by numeric value; each must be a
            // key of _hotSpotFakeEntrys, since the dictionary indexer throws for a missing key.
            HotSpotFakeSSID key = HotSpotFakeSSID.IPhone;
            while(key <= HotSpotFakeSSID.Numeri)
            {
                if(IsHotSpotFakeEntryAddedToList(ref connectoids, key))
                {
                    // The strongest BSSID whose SSID belongs to this fake key supplies signal
                    // strength and device ID to the shared fake entry.
                    var strongestHotSpot = _modelMain.MisMain(misMain => misMain.GetStrongestHotSpot(wlanBssids, VMDConnection.HotSpotFakeEntrySSIDs[key]));
                    if (strongestHotSpot != null)
                    {
                        SetHotSpotFakeSignalStrength(key, strongestHotSpot.Rssi);
                        SetHotSpotFakeDataFrom(strongestHotSpot);
                    }
                    else
                    {
                        // No matching BSSID was found: the fake entry with that SSID is removed
                        // from the list.
                        var fakeEntryPending = connectoids.Find(con => con.WLANSSID == VMDConnection.HotSpotFakeEntrySSIDs[key]);
                        if(fakeEntryPending != null)
                        { bool bVal = connectoids.Remove(fakeEntryPending); }
                    }
                }

                ++key;
            }

            return connectoids;
        }

        /// <summary>
        /// Adds one BSSID. Hotspot BSSIDs merge into the shared fake entry for their SSID and are
        /// matched to connections by SSID; other BSSIDs become their own entry, matched by device
        /// ID and BSSID. A connected match is preferred and updates the connected flags and
        /// established data; otherwise the first non-connected match supplies the connection data.
        /// </summary>
        private void AddBssid2Connectoids(ref List<VMDConnection> connectoids, CMIOB_WLanBssid bssid,
            CMIOB_Connection[] connections, MCommon.Container.MConnection[] establishedConnections, ref bool minOneWlanBssidHotSpotAvailable, ref bool minOneHotSpotIsConnected, ref bool minOneWlanBssidBrirenixFreeAvailable, ref bool minOneBrirenixFreeIsConnected)
        {
            if (connectoids == null || bssid == null || !bssid.isSignaled || bssid.Visibility != Visibility.Detected)
            { return; }

            #region Prepare to examine either hotspot or regular wlan entry

            if(bssid.IsHotspot) { minOneWlanBssidHotSpotAvailable = true; }

            VMDConnection conEntry = new VMDConnection();
            conEntry.FillFromCMIOB_WLanBssid(bssid);
            if(conEntry.IsBrirenixFree) { minOneWlanBssidBrirenixFreeAvailable = true; }

            Func<CMIOB_Connection, bool> conn2bShownConnected; 

            if (bssid.IsHotspot)
            {
                // An SSID with no fake key returns null, and the BSSID is then left out, although
                // the hotspot flag above is already set.
                var fake = AddHotSpotFakeEntryToOrFindInList(ref connectoids, conEntry.WLANSSID, EmbeddedAssemblies.R.B(148617) + conEntry.ToString());
                if (fake == null)
                { return; }
                fake.UpdateHotspotFakeFromCMIOB_WLanBssid(bssid);
                conEntry = fake;
                // conEntry already refers to the fake entry here, so connections are matched
                // against the fake's SSID when Where runs.
                conn2bShownConnected = (conn => conn.eConnectionType == ConnectionType.WLAN && conn.isSignaled && conEntry.WLANSSID == conn.WLANSSID);
            }
            else
            { 
                connectoids.Add(conEntry); 
                conn2bShownConnected = (conn => conn.eConnectionType == ConnectionType.WLAN && conn.isSignaled && conEntry.DeviceID == conn.WLANorRtrDeviceID && conEntry.WLANBSSID != null && conEntry.WLANBSSID.Equals(conn.WLANBSSID_Key));
            }

            #endregion Prepare to examine either hotspot or regular wlan entry

            if (conEntry != null && connections != null)
            {            
                var possibleConnected = connections.Where(conn2bShownConnected);
                if(possibleConnected != null)
                {                
                    // A connected match wins over other matches for the same entry.
                    var connectedOne = possibleConnected.FirstOrDefault(e => e.WLANConnectedState == WlanConnectionState.Connected);
                    if (connectedOne != null)
                    {
                        conEntry.AddFromCMIOB_Connection(connectedOne);
                        if(conEntry.IsHotSpot && conEntry.ConnState == VMConnectionState.Connected)
                        { minOneHotSpotIsConnected = true; }
                        if(conEntry.IsBrirenixFree && conEntry.ConnState == VMConnectionState.Connected)
                        { minOneBrirenixFreeIsConnected = true; }

                        if(establishedConnections != null)
                        {
                            var conInEstablisehdList = establishedConnections.FirstOrDefault(cone => cone.CompareToCMIOB_Connection(connectedOne));
                            if (conInEstablisehdList != null)
                            {
                                conEntry.FillFromMConnection(conInEstablisehdList);
                            }
                        }
                    }
                    else
                    {
                        /* regular connection entries are available behind the established one!!! */
                        var connectedOne2 = possibleConnected.FirstOrDefault(e => e.WLANConnectedState != WlanConnectionState.Connected);
                        if(connectedOne2 != null)
                        { conEntry.AddFromCMIOB_Connection(connectedOne2); }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one profile; unavailable profiles are skipped. A non-hotspot profile gets a new
        /// entry only if no entry has its profile name; otherwise conEntry stays null and nothing
        /// more happens. A hotspot profile is merged into its fake entry only when the BSSID pass
        /// saw a hotspot and a detected BSSID with the profile's SSID exists. The first matching
        /// connection then supplies its data.
        /// </summary>
        private void AddWlanProf2Connectoids(ref List<VMDConnection> connectoids, CMIOB_WLanProfile profile, 
            CMIOB_WLanBssid[] wlanBssids, 
            CMIOB_Connection[] connections, MCommon.Container.MConnection[] establishedConnections, ref bool minOneWlanBssidHotSpotAvailable, ref bool minOneHotSpotIsConnected, ref bool minOneWlanBssidBrirenixFreeAvailable, ref bool minOneBrirenixFreeIsConnected)
        {
            if(connectoids == null || profile == null || !profile.isSignaled || profile.Visibility != Visibility.Detected)
            { return; }

            #region Prepare to examine either hotspot, brirenix or regular wlan entry

            VMDConnection conEntry = null;
            Func<CMIOB_Connection, bool> conn2bShownConnected = conn => false;
            if(!profile.Availability)
            { return; }
            if(!profile.IsHotspot)
            {
                var possibleMatchingEntry = connectoids.Find(p => p.WLANProfileName == profile.Name);
                if(possibleMatchingEntry == null)
                {
                    conEntry = new VMDConnection();
                    conEntry.FillFromCMIOB_WLanProfile(profile);
                    connectoids.Add(conEntry);
                }
                
                // The predicate reads conEntry when it runs; conEntry is null when an entry with
                // the profile name already existed, and then the block below is skipped.
                conn2bShownConnected = conn => conn.eConnectionType == ConnectionType.WLAN && conn.isSignaled && conEntry.DeviceID == conn.WLANorRtrDeviceID && conEntry.WLANBSSID != null && conEntry.WLANBSSID.Equals(conn.WLANBSSID_Key);
            }
            else
            {               
                if(wlanBssids != null && minOneWlanBssidHotSpotAvailable)
                {
                    var bss = wlanBssids.FirstOrDefault(p => p.Ssid.Equals(profile.SSID) && p.Visibility == Visibility.Detected);
                    if(bss != null)
                    {
                        conEntry = new VMDConnection();
                        conEntry.FillFromCMIOB_WLanProfile(profile);

                        var fake = AddHotSpotFakeEntryToOrFindInList(ref connectoids, conEntry.WLANSSID, EmbeddedAssemblies.R.B(148632) + conEntry.ToString());
                        if (fake == null)
                        { return; }
                        conEntry = fake;
                        fake.UpdateHotspotFakeFromWLanProfile(profile);
                    }

                    conn2bShownConnected = conn=> conn.eConnectionType == ConnectionType.WLAN && conn.isSignaled && conEntry.WLANSSID == conn.WLANSSID;
                }
            }

            #endregion Prepare to examine either hotspot, brirenix or regular wlan entry

            if(conEntry != null && connections != null)
            {
                var connMatch = connections.FirstOrDefault(conn2bShownConnected);

                if(connMatch != null)
                {
                    if(connMatch.WLANConnectedState != WlanConnectionState.Connected)
                    {
                        conEntry.AddFromCMIOB_Connection(connMatch);
                    }
                    else if(connMatch.WLANConnectedState == WlanConnectionState.Connected)
                    {
                        conEntry.AddFromCMIOB_Connection(connMatch);
                        if(conEntry.IsHotSpot && conEntry.ConnState == VMConnectionState.Connected)
                        { minOneHotSpotIsConnected = true; }
                        if(establishedConnections != null)
                        {
                            var conInEstablisehdList = establishedConnections.FirstOrDefault(conn => conn.CompareToCMIOB_Connection(connMatch));
                            if(conInEstablisehdList != null)
                            {
                                conEntry.FillFromMConnection(conInEstablisehdList);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intervals passed to the RefreshTimer constructors of the list timer and the
        /// airplane-mode timer in StartObservers.
        /// </summary>
        const int refreshTimerInterval = 500;
        const int airplaneModeTimerInterval = 5000;

        private RefreshTimer _completeListRefreshTimer;
        private RefreshTimer _airplaneModeRefreshTimer;        

        #region Fake HotSpot-Entries

        /// <summary>
        /// Creates one fake entry per key from IPhone through Numeri at Start; slots that already
        /// hold an entry are kept.
        /// </summary>
        private void PrepareHotSpotFakeEntrys()
        {
            HotSpotFakeSSID key = HotSpotFakeSSID.IPhone;

            while(key <= HotSpotFakeSSID.Numeri)
            {
                CreateHotSpotFakeEntry(key);
                ++key;
            }
        }

        private void FreeHotSpotFakeEntrys()
        {
        }

        /// <summary>
        /// Clears connection data on every fake entry before each list build: Disconnected, not
        /// established from NM, IsOnlineWithoutWISPr true and the established date set to now. Keys
        /// whose entry was never created are skipped.
        /// </summary>
        private void ResetHotSpotFakeEntrys()
        {
            HotSpotFakeSSID key = HotSpotFakeSSID.IPhone;
            while(key <= HotSpotFakeSSID.Numeri)
            {
                ResetHotSpotFakeEntry(key);
                ++key;
            }
        }

        /// <summary>
        /// Returns the fake entry for key, creating it first when the slot is empty.
        /// </summary>
        private VMDConnection GetHotSpotFakeEntry(HotSpotFakeSSID key)
        {
            if(!_hotSpotFakeEntrys.ContainsKey(key))
            { CreateHotSpotFakeEntry(key); }
            return _hotSpotFakeEntrys[key];
        }

        /// <summary>
        /// Creates the entry only while the slot is null and initialises it as a hotspot fake with
        /// the SSID from HotSpotFakeEntrySSIDs.
        /// </summary>
        private void CreateHotSpotFakeEntry(HotSpotFakeSSID key)
        {
            if(_hotSpotFakeEntrys[key] == null)
            { 
                _hotSpotFakeEntrys[key] = new VMDConnection();
                _hotSpotFakeEntrys[key].InitializeAsHotSpotFakeWithIsHotspot(VMDConnection.HotSpotFakeEntrySSIDs[key]);                 
            }
        }

        private void ResetHotSpotFakeEntry(HotSpotFakeSSID key)
        {
            if(_hotSpotFakeEntrys[key] == null)
            { return; }
            _hotSpotFakeEntrys[key].EstablishedFromNMDate = System.DateTime.Now;
            _hotSpotFakeEntrys[key].WasEstablishedFromNM = false;
            _hotSpotFakeEntrys[key].IsOnlineWithoutWISPr = true;
            _hotSpotFakeEntrys[key].ConnState = VMConnectionState.Disconnected;
        }        

        /// <summary>
        /// One slot per fake key, starting null; PrepareHotSpotFakeEntrys fills them. The same
        /// instances go into every list build, so earlier published lists and the state's
        /// PreferredHotspot may refer to objects that a later refresh resets.
        /// </summary>
        private Dictionary<HotSpotFakeSSID, VMDConnection> _hotSpotFakeEntrys = new Dictionary<HotSpotFakeSSID, VMDConnection>()
        {
            {HotSpotFakeSSID.IPhone, null}, {HotSpotFakeSSID.Numeri, null}, {HotSpotFakeSSID.Standard, null}, {HotSpotFakeSSID.Fon, null}, {HotSpotFakeSSID.Ice, null}, {HotSpotFakeSSID.Airport, null}
        };

        /// <summary>
        /// Maps an SSID to its fake key by value lookup in HotSpotFakeEntrySSIDs. Without a match
        /// FirstOrDefault returns a default pair whose Key is the enum's default value; callers
        /// treat NonFakeSSID as no match.
        /// </summary>
        private HotSpotFakeSSID FindMatchfor(string ssid)
        {
            var match = VMDConnection.HotSpotFakeEntrySSIDs.FirstOrDefault(par => par.Value.Equals(ssid));
            if(match.Key == HotSpotFakeSSID.NonFakeSSID)
            { DebugOut(EmbeddedAssemblies.R.B(148645), 
                ssid
                ); }
            return match.Key;
        }

        /// <summary>
        /// Returns the fake entry for the SSID's key, adding it to the list when not yet present,
        /// so each key appears at most once in a list. An SSID that FindMatchfor maps to
        /// NonFakeSSID gives null.
        /// </summary>
        private VMDConnection AddHotSpotFakeEntryToOrFindInList(ref List<VMDConnection> connectoids, string ssid, string label)
        {
            var key = FindMatchfor(ssid);
            if(key == HotSpotFakeSSID.NonFakeSSID)
            {
                DebugOut(EmbeddedAssemblies.R.B(148730), ssid
                    );
                return null;
            }

            VMDConnection result = GetHotSpotFakeEntryAddedToList(ref connectoids, key);
            if(result == null)
            {
                result = GetHotSpotFakeEntry(key);

                connectoids.Add(result);
            }
            return result;
        }

        private bool IsHotSpotFakeEntryAddedToList(ref List<VMDConnection> connectoids, HotSpotFakeSSID key)
        {
            bool result = false;
            if(GetHotSpotFakeEntryAddedToList(ref connectoids, key) != null)
            { result = true; }
            return result;
        }

        /// <summary>
        /// Finds a fake entry in the list by Type HotSpot and the name that HotSpotFakeEntryName
        /// gives for the key; returns null when absent.
        /// </summary>
        private VMDConnection GetHotSpotFakeEntryAddedToList(ref List<VMDConnection> connectoids, HotSpotFakeSSID key)
        {
            VMDConnection result = null;
            foreach(var wlan in connectoids)
            {
                if(wlan.Type != VMConnectionType.HotSpot)
                { continue; }
                if(wlan.Name != VMDConnection.HotSpotFakeEntryName(key))
                { continue; }
                result = wlan;
                break;
            }
            return result;
        }

        private void SetHotSpotFakeSignalStrength(HotSpotFakeSSID key, int rssi)
        {
            _hotSpotFakeEntrys[key].Rssi = rssi;
        }

        /// <summary>
        /// Copies the device ID of the strongest BSSID onto the fake entry of its SSID's key; an
        /// SSID that FindMatchfor maps to NonFakeSSID only logs.
        /// </summary>
        private void SetHotSpotFakeDataFrom(CMIOB_WLanBssid strongestHotSpot)
        {
            if (strongestHotSpot != null)
            { 
                var key = FindMatchfor(strongestHotSpot.Ssid);
                if(key == HotSpotFakeSSID.NonFakeSSID)
                {
                    DebugOut(EmbeddedAssemblies.R.B(148823), 
                        strongestHotSpot.Ssid);
                    return;
                }
                _hotSpotFakeEntrys[key].DeviceID = strongestHotSpot.DeviceID;
            }
        }

        #endregion Fake HotSpot-Entries

        /// <summary>
        /// Single instance, created on demand by GetInstance; the private constructor keeps other
        /// code from creating more.
        /// </summary>
        private static VMLOM2bMainManagement Instance;

        private VMLOM2bMainManagement()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one on later calls.
        /// </summary>
        internal static VMLOM2bMainManagement GetInstance()
        {
            if (Instance == null)
            {
                Instance = new VMLOM2bMainManagement();
            }
            return Instance;
        }        

        #region Eventing

        /// <summary>
        /// Subscribes to the configuration and model availability events and, through CBMain, to
        /// the adapter, BSSID, connection and router change events. Start calls it last, so the
        /// handlers find the state and timers already in place.
        /// </summary>
        private void RegisterForEvents()
        {
            _config.HotspotData_StatusChanged += _config_HotspotData_StatusChanged;
            _modelMain.INetAvailableStateChanged += modelMain_INetAvailableStateChanged;
            _modelMain.InetAvailabilityStateChanged += modelMain_InetAvailabilityStateChanged;
            _modelMain.CBMain((misCB) =>
            {
                misCB.InfoCMIOB_Adapter_Changed += misCB_InfoCMIOB_Adapter_Changed;
                misCB.InfoCMIOB_WLanBssid_Changed += misCB_InfoCMIOB_WLanBssid_Changed;
                misCB.InfoCMIOB_Connection_Changed += misCB_InfoCMIOB_Connection_Changed;
                misCB.InfoCMIOB_TR64Router_Changed += misCB_InfoCMIOB_TR64Router_Changed;
            });
        }

        /// <summary>
        /// Unsubscribes the same handlers; skipped when Start never stored a model.
        /// </summary>
        private void UnregisterFromEvents()
        {
            if (_modelMain != null)            
            {
                _config.HotspotData_StatusChanged -= _config_HotspotData_StatusChanged;
                _modelMain.INetAvailableStateChanged -= modelMain_INetAvailableStateChanged;
                _modelMain.InetAvailabilityStateChanged -= modelMain_InetAvailabilityStateChanged;
                _modelMain.CBMain((misCB) =>
                {
                    misCB.InfoCMIOB_Adapter_Changed -= misCB_InfoCMIOB_Adapter_Changed;
                    misCB.InfoCMIOB_WLanBssid_Changed -= misCB_InfoCMIOB_WLanBssid_Changed;
                    misCB.InfoCMIOB_Connection_Changed -= misCB_InfoCMIOB_Connection_Changed;
                    misCB.InfoCMIOB_TR64Router_Changed -= misCB_InfoCMIOB_TR64Router_Changed;
                });
            }
        }

        /// <summary>
        /// Creates and starts both timers and sets RefreshNeeded at once, so the first list build
        /// and airplane-mode poll run without waiting for a change event.
        /// </summary>
        private void StartObservers()
        {
            _completeListRefreshTimer = new RefreshTimer(refreshTimerInterval);
            _completeListRefreshTimer.Refresh += _completeListRefreshTimer_Refresh;
            _completeListRefreshTimer.StartRefreshTimer();
            _completeListRefreshTimer.RefreshNeeded = true;

            _airplaneModeRefreshTimer = new RefreshTimer(airplaneModeTimerInterval);
            _airplaneModeRefreshTimer.Refresh += _airplaneModeRefreshTimer_Refresh;
            _airplaneModeRefreshTimer.StartRefreshTimer();
            _airplaneModeRefreshTimer.RefreshNeeded = true;
        }

        /// <summary>
        /// Stops and unhooks each timer and drops the reference; a timer that was never created is
        /// skipped.
        /// </summary>
        private void StopObservers()
        {
            if (_airplaneModeRefreshTimer != null)
            {
                _airplaneModeRefreshTimer.StopRefreshTimer();
                _airplaneModeRefreshTimer.Refresh -= _airplaneModeRefreshTimer_Refresh;
                _airplaneModeRefreshTimer = null;
            }
            if (_completeListRefreshTimer != null)
            {
                _completeListRefreshTimer.StopRefreshTimer();
                _completeListRefreshTimer.Refresh -= _completeListRefreshTimer_Refresh;
                _completeListRefreshTimer = null;
            }
        }

        #endregion Eventing

        #endregion Update state automatically

        #endregion State- and Eventing- adjustments

        #region Fields

        #region Threading and Dispatching

        /// <summary>
        /// Current snapshot. It is read under _monitorLock_CurrentState through CurrentMainState
        /// and replaced as a whole in DoWithStateChangeTracking; some event handlers read it
        /// without the lock only to test for null.
        /// </summary>
        private volatile VMDMain_Managing _CurrentState = null;
        /// <summary>
        /// Last built WLAN list, replaced as a whole under _lock_CurrentConnectoids.
        /// </summary>
        private volatile List<VMDConnection> _CurrentConnectoids = null;
        /// <summary>
        /// Dispatcher that runs work queued by DoAsyncTryCatched; set by Start.
        /// </summary>
        private Dispatcher _toRunOn;
        /// <summary>
        /// Dispatcher on which MainStateChanged is raised; taken from the application object in
        /// Start.
        /// </summary>
        private Dispatcher _GuiDispatcher;

        #endregion Threading and Dispatching

        /// <summary>
        /// Read by modelMain_INetAvailableStateChanged; while it has no value, that handler replays
        /// the availability change with a synthesized previous value.
        /// </summary>
        private bool? _lasobleNorState;

        private ModelMain _modelMain;
        private IConfiguration _config;
        private IAppBaseData _appBaseData;

        /// <summary>
        /// Ensures only one SpeedstickLTEIV check or probe runs at a time, across
        /// TestCheck4SpeedstickLTEIV and the background thread it starts.
        /// </summary>
        readonly Object _monitorLock_SpeedstickLTEIVTestRunning = new object();

        bool _AppWasAutostarted;

        #endregion Fields

        #region Helper-Structs

        /// <summary>
        /// Result of GetAppState4Updating; Update_all4 copies its six fields one to one into the
        /// state.
        /// </summary>
        struct UpdateAppState
        {
            public bool? INetAvailable;
            public VMDConnection bestConnVMD;
            public bool? BestRouteConnected;
            public string WLAN_CaptivePortalAddr;
            public VMDRouter bestRtrVMD;
            public HttpInfo nonTR64GW_HttpInfo;
        }

        /// <summary>
        /// Result of GetUpdateWlanListState; DoRefreshWlanList copies every field into the state in
        /// one tracked change.
        /// </summary>
        struct UpdateWlanListState
        {
            public bool? IsOneWlanConnectable;
            public bool? IsOneWlanInRange;
            public VMDConnection PreferredHotspot;
            public VMDConnection PreferredBrirenixFree;
            public bool? IsOneHotSpotAvailable;
            public bool? IsOneHotSpotConnected;
            public bool? IsBrirenixFreeAvailable;
            public bool? IsBrirenixFreeConnected;
            public bool? IsRadioEnabledOneWlan;
            public bool? IsLastWlanAdapterDisabled;
            public Guid? DisabledWlanAdapterGuid;
            public bool? IsOneWlanAdapterActive;
            public bool? IsOnlyHotspotConnectable;
            public bool? IsOnlyBrirenixFreeConnectable;
        }
         
        #endregion Helper-Structs        
    }
}
