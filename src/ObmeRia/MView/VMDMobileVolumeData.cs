/*
 * Copies a MobileVolumeData snapshot into a view model whose properties have private setters, so
 * values come only from the constructor or Clone. Pass stage, session state and validity period
 * are mapped onto the view enums by the private Convert methods. VMDViewRelevantEquals compares
 * the fields field by field, leaving out DownSpeed, UpSpeed and their strings, so two snapshots
 * that differ only in speed count as equal. The remaining helpers read the stored fields to format
 * remaining volume and time, compute a used percentage and an expiry date, and pick a volume
 * state.
 */
using Fendavel.MInfraIS2.Info;
using ObmeRia.View.Interfaces;
using System;

namespace ObmeRia.MView
{
    public class VMDMobileVolumeData : IVMDEquals
    {
        /// <summary>
        /// Only Clone calls this, through its object initializer.
        /// </summary>
        private VMDMobileVolumeData() { }

        /// <summary>
        /// data must be non-null, since every member is read from it. The Subscriptions array
        /// reference is shared with the source, not copied.
        /// </summary>
        public VMDMobileVolumeData(MobileVolumeData data)
        {
            NextUpdate = data.NextUpdate;
            LastUpdate = data.LastUpdate;
            Subscriptions = data.Subscriptions;
            Title = data.Title;
            IsRoaming = data.IsRoaming;
            HasOffers = data.HasOffers;
            PassName = data.PassName;
            PassStage = ConvertPassStage(data.PassStage);
            InitialVolume = data.InitialVolume;
            InitialVolumeStr = data.InitialVolumeStr;
            UsedVolume = data.UsedVolume;
            UsedVolumeStr = data.UsedVolumeStr;
            UsedAt = data.UsedAt;
            UsedPercentage = data.UsedPercentage;
            RemainingTimeStr = data.RemainingTimeStr;
            RemainingSeconds = data.RemainingSeconds;
            DownSpeed = data.DownSpeed;
            DownSpeedStr = data.DownSpeedStr;
            UpSpeed = data.UpSpeed;
            UpSpeedStr = data.UpSpeedStr;
            SessionState = ConvertSessionState(data.SessionState);
            NeedsReconnect = data.NeedsReconnect;
            ValidityPeriod = ConvertValidityPeriod(data.ValidityPeriod);
            TotalChargeStr = data.TotalChargeStr;
        }

        public VMSessionState SessionState { get; private set; }

        public DateTime NextUpdate { get; private set; }

        public DateTime LastUpdate { get; private set; }

        public string[] Subscriptions { get; private set; }

        public string Title { get; private set; }

        public bool IsRoaming { get; private set; }

        public bool NeedsReconnect { get; private set; }

        public bool HasOffers { get; private set; }

        public string PassName { get; private set; }

        public VMPassStage PassStage { get; private set; }

        public VMValidityPeriod ValidityPeriod { get; private set; }

        public long InitialVolume { get; private set; }

        public string InitialVolumeStr { get; private set; }

        public long UsedVolume { get; private set; }

        public string UsedVolumeStr { get; private set; }

        public DateTime UsedAt { get; private set; }

        public string TotalChargeStr { get; private set; }

        public int UsedPercentage { get; private set; }

        public string RemainingTimeStr { get; private set; }

        public int RemainingSeconds { get; private set; }

        public long DownSpeed { get; private set; }

        public string DownSpeedStr { get; private set; }

        public long UpSpeed { get; private set; }

        public string UpSpeedStr { get; private set; }

        #region IVMDEquals Members

        /// <summary>
        /// The interface call goes straight to the public comparison.
        /// </summary>
        bool IVMDEquals.VMDEquals(IVMDEquals vmd)
        {
            return VMDViewRelevantEquals(vmd);
        }

        /// <summary>
        /// Returns false for null or any other type, then stops at the first field that differs;
        /// speeds are not compared.
        /// </summary>
        public bool VMDViewRelevantEquals(IVMDEquals obj)
        {
            if (obj == null)
            {
                return false;
            }

            VMDMobileVolumeData vmd = obj as VMDMobileVolumeData;
            if (vmd == null)
            {
                return false;
            }

            if (!NextUpdate.Equals(vmd.NextUpdate))
            {
                return false;
            }

            if (!LastUpdate.Equals(vmd.LastUpdate))
            {
                return false;
            }

            if (!EqualityHelpers.AreEqual(Subscriptions, vmd.Subscriptions))
            {
                return false;
            }

            if (Title != vmd.Title)
            {
                return false;
            }

            if (IsRoaming != vmd.IsRoaming)
            {
                return false;
            }

            if(HasOffers != vmd.HasOffers)
            {
                return false;
            }

            if (PassName != vmd.PassName)
            {
                return false;
            }

            if (PassStage != vmd.PassStage)
            {
                return false;
            }

            if (InitialVolume != vmd.InitialVolume)
            {
                return false;
            }

            if (InitialVolumeStr != vmd.InitialVolumeStr)
            {
                return false;
            }

            if (UsedVolume != vmd.UsedVolume)
            {
                return false;
            }

            if (UsedVolumeStr != vmd.UsedVolumeStr)
            {
                return false;
            }

            if (UsedAt != vmd.UsedAt)
            {
                return false;
            }

            if (UsedPercentage != vmd.UsedPercentage)
            {
                return false;
            }

            if (RemainingTimeStr != vmd.RemainingTimeStr)
            {
                return false;
            }

            if (RemainingSeconds != vmd.RemainingSeconds)
            {
                return false;
            }

            if (SessionState != vmd.SessionState)
            {
                return false;
            }

            if (NeedsReconnect != vmd.NeedsReconnect)
            {
                return false;
            }

            if (ValidityPeriod != vmd.ValidityPeriod)
            {
                return false;
            }

            if (TotalChargeStr != vmd.TotalChargeStr)
            {
                return false;
            }

            return true;
        }

        #endregion


        /// <summary>
        /// A shallow copy: the new instance shares the same Subscriptions array.
        /// </summary>
        public VMDMobileVolumeData Clone()
        {
            return new VMDMobileVolumeData
            {
                NextUpdate = NextUpdate,
                LastUpdate = LastUpdate,
                Subscriptions = Subscriptions,
                Title = Title,
                IsRoaming = IsRoaming,
                HasOffers = HasOffers,
                PassName = PassName,
                PassStage = PassStage,
                InitialVolume = InitialVolume,
                InitialVolumeStr = InitialVolumeStr,
                UsedVolume = UsedVolume,
                UsedVolumeStr = UsedVolumeStr,
                UsedAt = UsedAt,
                UsedPercentage = UsedPercentage,
                RemainingTimeStr = RemainingTimeStr,
                RemainingSeconds = RemainingSeconds,
                DownSpeed = DownSpeed,
                DownSpeedStr = DownSpeedStr,
                UpSpeed = UpSpeed,
                UpSpeedStr = UpSpeedStr,
                SessionState = SessionState,
                NeedsReconnect = NeedsReconnect,
                ValidityPeriod = ValidityPeriod,
                TotalChargeStr = TotalChargeStr
            };
        }
       
        /// <summary>
        /// Any stage not listed stays at the Unknown default.
        /// </summary>
        private static VMPassStage ConvertPassStage(PassStage stage)
        {
            VMPassStage vstage = VMPassStage.Unknown;
            switch (stage)
            {
                case Fendavel.MInfraIS2.Info.PassStage.Unknown:
                    vstage = VMPassStage.Unknown;
                    break;
                case Fendavel.MInfraIS2.Info.PassStage.FullSpeed:
                    vstage = VMPassStage.FullSpeed;
                    break;
                case Fendavel.MInfraIS2.Info.PassStage.ReducedSpeed:
                    vstage = VMPassStage.ReducedSpeed;
                    break;
            }
            return vstage;
        }

        /// <summary>
        /// Any state other than InvalidEU_APN maps to Normal.
        /// </summary>
        private static VMSessionState ConvertSessionState(SessionState state)
        {
            VMSessionState vstate = VMSessionState.Normal;
            switch (state)
            {
                case Fendavel.MInfraIS2.Info.SessionState.Normal:
                    vstate = VMSessionState.Normal;
                    break;
                case Fendavel.MInfraIS2.Info.SessionState.InvalidEU_APN:
                    vstate = VMSessionState.InvalidEU_APN;
                    break;
            }
            return vstate;
        }

        /// <summary>
        /// Values outside the six listed cases fall back to Unknown.
        /// </summary>
        private static VMValidityPeriod ConvertValidityPeriod(ValidityPeriod state)
        {
            VMValidityPeriod vstate = VMValidityPeriod.Unknown;
            switch (state)
            {
                case Fendavel.MInfraIS2.Info.ValidityPeriod.Unknown:
                    vstate = VMValidityPeriod.Unknown;
                    break;
                case Fendavel.MInfraIS2.Info.ValidityPeriod.EndOfDay:
                    vstate = VMValidityPeriod.EndOfDay;
                    break;
                case Fendavel.MInfraIS2.Info.ValidityPeriod.EndOfMonth:
                    vstate = VMValidityPeriod.EndOfMonth;
                    break;
                case Fendavel.MInfraIS2.Info.ValidityPeriod.Inherited:
                    vstate = VMValidityPeriod.Inherited;
                    break;
                case Fendavel.MInfraIS2.Info.ValidityPeriod.Custom:
                    vstate = VMValidityPeriod.Custom;
                    break;
                case Fendavel.MInfraIS2.Info.ValidityPeriod.Duration:
                    vstate = VMValidityPeriod.Duration;
                    break;
            }
            return vstate;
        }

        /// <summary>
        /// Divides the remaining bytes by 1024 for as long as they stay strictly above 1024,
        /// counting the steps to pick a unit. For example, 5,368,709,120 bytes becomes 5 after
        /// three divisions and is shown as "5 GB", while exactly 1024 stays "1024 B". If UsedVolume
        /// exceeds InitialVolume, the loop is skipped and a negative byte count is shown.
        /// </summary>
        public string GetRemainingVolume()
        {
            string szRet = null;
            double retBytes = InitialVolume - UsedVolume;
            int retSize = 0;
            int cnt = 0;
            double result = 0;
            while (1024 < retBytes)
            {
                retBytes = retBytes / 1024;
                retSize++;
                cnt++;
            }
            try
            {
                result = Math.Round(retBytes, 3, MidpointRounding.ToEven);
            }
            catch (Exception)
            {
                result = 0;
                // Setting the unit index to 6 makes the chain below return "No Data Available".
                retSize = 6;
            }
            // Concatenation formats the double with the current culture. Five or more divisions
            // (above 1024 TB) also give "No Data Available".
            if (retSize == 0)
                szRet = result + " B";
            else if (retSize == 1)
                szRet = result + " KB";
            else if (retSize == 2)
                szRet = result + " MB";
            else if (retSize == 3)
                szRet = result + " GB";
            else if (retSize == 4)
                szRet = result + " TB";
            else
                szRet = "No Data Available";
            return szRet;
        }

        /// <summary>
        /// -1 means no remaining time and yields an empty string.
        /// </summary>
        public string GetRemainingTime()
        {
            string szRet = string.Empty;
            if (-1 != RemainingSeconds)
            {
                if (RemainingSeconds < 60)
                {
                    szRet = String.Format("{0} Sekunden", RemainingSeconds);
                }
                else
                {
                    // Integer division drops leftover seconds: 3725 s becomes 62 minutes and shows
                    // "1 Std. 2 Min.", while 90000 s becomes 1500 minutes, which is 1 day and 1
                    // hour, and shows "1 Tage 1 Std. ".
                    TimeSpan rt = TimeSpan.FromMinutes(RemainingSeconds / 60);
                    if (0 < rt.Days)
                    {
                        szRet = rt.ToString(@"d' Tage 'h' Std. '");
                    }
                    else
                    {
                        szRet = rt.ToString(@"h' Std. 'm' Min.'");
                    }
                }
            }
            return szRet;
        }

        /// <summary>
        /// Prefers the stored UsedPercentage. When that is -1, it is computed from the volumes, and
        /// it stays -1 if either volume is -1 or InitialVolume is 0.
        /// </summary>
        public int GetUsedPercentage()
        {
            int percentage = -1;

            if (-1 != UsedPercentage)
            {
                percentage = UsedPercentage;
            }
            else if (-1 != UsedVolume && -1 != InitialVolume && 0 != InitialVolume)
            {
                // The product is computed in long before the division, so large byte counts don't
                // overflow int. An InitialVolume of 0 never reaches here and leaves the result -1.
                percentage = (int)(100 * UsedVolume / InitialVolume);
                // Clamps to 0..100. For example, 250 of 1000 gives 25, while 1500 of 1000 gives
                // 150 and becomes 100.
                percentage = Math.Min(100, percentage);
                percentage = Math.Max(0, percentage);
            }

            return percentage;
        }

        public bool IsReducedSpeed()
        {
            return VMPassStage.ReducedSpeed == PassStage;
        }

        /// <summary>
        /// Returns DateTime.MaxValue when UsedAt is unset (MinValue) or no rule below applies.
        /// </summary>
        public DateTime GetExpDate()
        {
            DateTime expDate = DateTime.MaxValue;
            try
            {
                if (DateTime.MinValue != UsedAt)
                {
                    // All three rules work in local time.
                    DateTime startTime = UsedAt.ToLocalTime();
                    if (VMValidityPeriod.EndOfDay == ValidityPeriod)
                    {
                        // Midnight at the start of the next local day.
                        expDate = new DateTime(startTime.Year, startTime.Month, startTime.Day).AddDays(1);
                    }
                    else if (VMValidityPeriod.EndOfMonth == ValidityPeriod)
                    {
                        // The first day of the month after the start month.
                        expDate = new DateTime(startTime.Year, startTime.Month, 1).AddMonths(1);
                    }
                    else if (-1 != RemainingSeconds)
                    {
                        expDate = startTime.AddSeconds(RemainingSeconds);
                        // Adding 12 hours before taking the date rounds to the nearest midnight:
                        // an end at 10:00 stays on the same day, while 14:00 moves to the next
                        // day.
                        expDate = expDate.AddHours(12).Date;
                    }
                }
            }
            catch (Exception) { }
            return expDate;
        }

        /// <summary>
        /// The branches are tested in order and the first match wins, so reordering them changes
        /// the result for inputs that match several branches. It reads the raw UsedPercentage, not
        /// GetUsedPercentage, so -1 never counts as a valid percentage here.
        /// </summary>
        public VMMobileVolumeState FindApolloState()
        {
            VMMobileVolumeState state = VMMobileVolumeState.Unknown;
            // A null PassName becomes empty, which makes the SpeedOn test fail.
            string passname = string.Empty;
            if (null != PassName)
            {
                passname = PassName.ToLower();
            }

            // A charge text together with a percentage in 0..99 means the volume is not yet used
            // up.
            if (null != TotalChargeStr && 0 <= UsedPercentage && 100 >  UsedPercentage)
            {
                state = VMMobileVolumeState.RoamingEuroPurchase; // use UsedPercentage to determine that the volume is not yet exceeded
            }
            else if (null != TotalChargeStr)
            {
                state = VMMobileVolumeState.VolumeConsumed;
            }
            else if (PassStage == VMPassStage.ReducedSpeed &&
                        !string.IsNullOrEmpty(RemainingTimeStr) &&
                        HasOffers &&
                        RemainingSeconds > 0)
            {
                state = VMMobileVolumeState.StepDown;
            }
            else if (!string.IsNullOrEmpty(passname) && passname.ToLower().Contains("speedon"))
            {
                state = VMMobileVolumeState.SpeedOn;
            }
            else if (VMPassStage.Unknown == PassStage && HasOffers)
            {
                state = VMMobileVolumeState.VolumeConsumed;
            }
            else if (null != PassName && 0 <= UsedPercentage && 100 >= UsedPercentage)
            {
                state = VMMobileVolumeState.Normal;
            }
            else
            {
                state = VMMobileVolumeState.Unknown;
            }
            return state;
        }
    }
}
