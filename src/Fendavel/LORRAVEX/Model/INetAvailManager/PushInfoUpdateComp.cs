/*
 * Holds the push-notification and icon version strings from the latest update.ini data. It marks
 * itself pending when at least one stored version is non-empty. When the engine starts it, the
 * stored versions are handed to IPushInfoUpdateSignal in one synchronous call and the flag is
 * cleared. SetUpdateIniData must be called before a Start can do any work.
 */
using System;

namespace LORRAVEX.Model.INetAvailManager
{
    using Fendavel.CommonUtils;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.OS;
    using LORRAVEX.Model.INetAvailManager.Components;

    internal class PushInfoUpdateComp : ComponentBase, IComponent
    {
        private readonly IPushInfoUpdateSignal      _iPushInfoUpdateSignal;

        /// <summary>
        /// The last non-null version received; it starts empty and is not reset after an update
        /// run.
        /// </summary>
        private string                              _newPushNotifVersion;

        private string                              _newIconsVersion;

        internal static PushInfoUpdateComp Create(IComponentContext context, IPushInfoUpdateSignal iPushInfoUpdateSignal)
        {
            return new PushInfoUpdateComp(context, iPushInfoUpdateSignal);
        }

        private PushInfoUpdateComp(IComponentContext context, IPushInfoUpdateSignal iPushInfoUpdateSignal)
            : base(context, ComponentType.PushInfoUpdate)
        {
            _iPushInfoUpdateSignal = iPushInfoUpdateSignal;
            _newPushNotifVersion = string.Empty;
            _newIconsVersion = string.Empty;
        }

        # region IComponent iface
        bool IComponent.IsPending()
        {
            return Check;
        }

        /// <summary>
        /// Pending flag read by IsPending; the auto-property starts false.
        /// </summary>
        internal bool Check { get; set; }

        /// <summary>
        /// Always returns true, whether or not an update was pushed, and always leaves Check false.
        /// </summary>
        bool IComponent.Start()
        {
            DebugOutINETACTION(string.Format(" PushInfoUpdate: pending? {0}", Check.ToString()));

            if (this.Check)
            {
                Check = false;

                this.PushNotifUpdate(_newPushNotifVersion, _newIconsVersion);
            }

            // reset
            this.Check = false;

            return true;
        }

        void IComponent.Clear()
        {
        }
        #endregion

        /// <summary>
        /// Null arguments keep the previously stored value, while empty strings overwrite it. For
        /// example, ("5", null) after an earlier ("", "3") stores "5" and "3" and sets Check.
        /// Because the stored values persist, a later call with both arguments null re-arms Check
        /// if either stored value is non-empty.
        /// </summary>
        internal void SetUpdateIniData(string newPushNotifVersion, string newIconsVersion)
        {
            // diese function wird aufgerufen wenn wir update.ini content bekommen
            this.Check = false;
            
            if (null != newPushNotifVersion)
            {
                _newPushNotifVersion = newPushNotifVersion;
            }
            if (null != newIconsVersion)
            {
                _newIconsVersion = newIconsVersion;
            }
            if (!(string.IsNullOrEmpty(_newPushNotifVersion) && string.IsNullOrEmpty(_newIconsVersion)))
            {
                // Version ist geändert zum alten, also checken ob pendig...
                this.Check = true;
            }
        }

         private void PushNotifUpdate(string newPushNotifVersion, string newIconsVersion)
         {
            // das syncht sich selbst, also beim Aufruf warten bis es fertig ist...
            _iPushInfoUpdateSignal.StartPushNotificationUpdate(newPushNotifVersion, newIconsVersion);
        }

    }

}
