/*
 * Drives a connection-statistics page: it reads connection records from the application's
 * statistics database and fills view-model fields with traffic volumes and online time for the
 * current session, the previous connection and a chosen date range. OnInitPage gets the tracer,
 * configuration and database from the running application. OnSetActive seeds the range with last
 * month, subscribes to ConnectionChanged, sets the type checkboxes and starts a one-second timer;
 * OnKillActive and OnHidePage undo the subscription and the timer. Each refresh runs DoUpdate on
 * the GUI dispatcher, and the checked connection types decide both which records are queried and
 * which connection counts as valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Fendavel.CommonUtils;
using Fendavel.Statistics.ConnectionsDatabase;
using Fendavel.Transferrate;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgConnectionStatistics
{
    public class VMLPageDlgConnectionStatistics : VMLPageBase
    {
        /// <summary>
        /// Statistics store taken from the application model in OnInitPage; DoUpdate and
        /// DoEntriesOfTypeExist query it, and it raises ConnectionChanged.
        /// </summary>
        private IStatisticsDatabase manager;
        private ITraceFactory _tFactory;
        private ITrace _tracer;
        private ITAHMAppModelMain _lorravexAppModelMain;
        private IConfiguration _config;
        private DoWithLambdaCatch __catcher;
        /// <summary>
        /// Created in OnSetActive and disposed in OnHidePage; its callbacks arrive on a thread-pool
        /// thread, so it only posts work to the dispatcher.
        /// </summary>
        private System.Threading.Timer _updateTimer;

        public DlgConnectionStatisticsParameter param { get { return GetParam<DlgConnectionStatisticsParameter>(); } }
        public DlgManagerNS.Pages.PageDlgConnectionStatistics.VMPageDlgConnectionStatistics vm { get { return GetVM<DlgManagerNS.Pages.PageDlgConnectionStatistics.VMPageDlgConnectionStatistics>(); } }

        public override void OnInitPage()
        {
            base.OnInitPage();

            _tFactory = TraceFactory.Create(new DebugOutHandler((s,a) => { }));
            _tracer = _tFactory.GetDebugTracer();

            // The running application must implement ITAHMAppModelMain, otherwise the as-cast
            // yields null and the next line throws.
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            _config = _lorravexAppModelMain.GetIConfiguration();
            manager = _lorravexAppModelMain.GetStatistics();

            __catcher = LambdaCatchCreator.CreateTraceCatcher(_tracer);

            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // The date pickers start at last month, from its first to its last day.
            LastMonthInterval lastMonth = GetMonthDateIntervalForLastMonth();
            vm.DateTimeFrom.Value = lastMonth.From;
            vm.DateTimeTo.Value = lastMonth.To;

            // Subscribed here and removed in OnKillActive, so the checkbox enabling follows
            // database changes only while the page is active.
            manager.ConnectionChanged += ConnectionChanged;

            // Runs before the timer starts, so the first update already queries with the checkbox
            // states set here.
            SetInitialValues();

            // First tick after one second, then every second; the callback runs off the UI thread
            // and queues DoUpdate on _guiDispatcher because DoUpdate writes view-model values.
            _updateTimer = new System.Threading.Timer(o =>
            {
                _guiDispatcher.BeginInvoke(new Action(() => { DoUpdate(); }));
            }, null, 1000, 1000);

            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            manager.ConnectionChanged -= ConnectionChanged;

            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            // Stops the periodic refresh started in OnSetActive; a DoUpdate already queued on the
            // dispatcher can still run once.
            _updateTimer.Dispose();

            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }

        /// <summary>
        /// Computes the previous calendar month from the local clock: in month 1 it yields month 12
        /// of the prior year, in month 3 it yields month 2 with fromDay 28 or 29 from DaysInMonth.
        /// </summary>
        private LastMonthInterval GetMonthDateIntervalForLastMonth()
        {
            DateTime now = DateTime.Now;

            int fromMonth = now.Month == 1 ? 12 : (int)(now.Month - 1);
            int fromYear = now.Month == 1 ? now.Year - 1: now.Year;
            int fromDay = DateTime.DaysInMonth(fromYear, fromMonth);

            // Both ends are midnight at the start of their day, so To is the start of the last day
            // and GetToTicks adds one day to cover it; the Z suffix makes DateTime.Parse read the
            // strings as UTC and return them converted to local time.
            return new LastMonthInterval(DateTime.Parse(string.Format("{0}-{1}-{2}T00:00:00.0000000Z", fromYear, fromMonth, 1)), DateTime.Parse(string.Format("{0}-{1}-{2}T00:00:00.0000000Z", fromYear, fromMonth, fromDay)));
        }

        /// <summary>
        /// Enables the type checkboxes that have any stored records and checks either all available
        /// types, when there is no usable current session, or only the current session's type.
        /// </summary>
        private void SetInitialValues()
        {
            ConnectionRecord curRecord = manager.GetRecordForCurrentSession();

            // These defaults are always overwritten by the out parameters below.
            bool isInWlan = true;
            bool isInWwan = true;
            bool isInModem = true;
            bool isInHotSpot = true;

            DoEntriesOfTypeExist(out isInWlan, out isInWwan, out isInModem, out isInHotSpot);

            EnableCheckBoxes(isInWlan, isInWwan, isInModem, isInHotSpot);

            // IsUIValidConnection reads the checkbox values as they stand before this method
            // changes them, so the branch taken depends on the previous check state.
            if (curRecord == null || !IsUIValidConnection(curRecord))
            {
                SetCheckBoxes(isInWlan, isInWwan, isInModem, isInHotSpot);
                return;
            }

            // WLAN is recognised only when the wide-area type is Undefined and the local type is
            // WLAN, the same rule as in IsUIValidConnection.
            SetCheckBoxes(curRecord.WideConnectionType == WideAreaNetworkType.DSL,
                          curRecord.WideConnectionType == WideAreaNetworkType.Undefined && curRecord.LocalConnectionType == LocalAreaNetworkType.WLAN,
                          curRecord.WideConnectionType == WideAreaNetworkType.ISDN_Analog,
                          curRecord.WideConnectionType == WideAreaNetworkType.HOTSPOT);
        }

        private void SetCheckBoxes(bool DSL, bool WLAN, bool Modem, bool HotSpot)
        {
            vm.ConnectionTypeDSL.Value = DSL;
            vm.ConnectionTypeModem.Value = Modem;
            vm.ConnectionTypeHotSpot.Value = HotSpot;
            vm.ConnectionTypeWLAN.Value = WLAN;
        }

        /// <summary>
        /// Queries the records of the checked types and refreshes the current, last and range
        /// figures from that one result.
        /// </summary>
        private void DoUpdate()
        {
            __catcher.Invoke(() =>
            {
                manager.DoQuery(vm.ConnectionTypeDSL.Value,
                                vm.ConnectionTypeWLAN.Value,
                                vm.ConnectionTypeModem.Value,
                                vm.ConnectionTypeHotSpot.Value,
                                rec =>
                {
                    // Sorted by StartTime so SetLastRecord can pick records by position from the
                    // end; OrderBy is deferred, so each Count, ElementAt and Where below sorts the
                    // result again.
                    var records = rec.OrderBy(r => { return r.StartTime; });

                    ConnectionRecord curRecord = manager.GetRecordForCurrentSession();

                    bool isUIValidConnection = IsUIValidConnection(curRecord);

                    SetEntriesForCurrentConnection(isUIValidConnection ? curRecord : null);                    
                    SetNoDataAdvice(!isUIValidConnection);
                    SetLastRecord(isUIValidConnection, records);
                    SetTimeFilteredRecords(records);
                });
            });
        }

        private void SetLastRecord(bool isUIValidConnection, IEnumerable<ConnectionRecord> records)
        {
            int countRecords = records.Count();

            // When the current connection is valid it is taken to be the newest record, so the
            // previous one sits second from the end: 5 records give index 3 with a valid current
            // connection and index 4 without; 1 record with a valid current connection shows
            // nothing.
            if (countRecords > (isUIValidConnection ? 1 : 0))
            {
                ConnectionRecord record = records.ElementAt(countRecords - (isUIValidConnection ? 2 : 1)); // Last element shows the current connection
                // The previous connection is shown only if its type is checked as well.
                SetEntriesForLastConnection(IsUIValidConnection(record) ? record : null);
            }
            else
            {
                SetEntriesForLastConnection(null);
            }
        }

        private void SetTimeFilteredRecords(IEnumerable<ConnectionRecord> records)
        {
            long from = GetFromTicks();
            long to = GetToTicks();

            // A record counts only if it lies wholly inside the range; one that starts before From
            // or ends after To is left out.
            var filteredRecords = records.Where(r => { return r.StartTime >= from && r.EndTime <= to; });

            vm.DownloadTimeSpan.Value = ToMegaByte(filteredRecords.Sum(r => { return r.DownloadVolumeInBytes; }));
            vm.UploadTimeSpan.Value = ToMegaByte(filteredRecords.Sum(r => { return r.UploadedVolumeInBytes; }));
            // Durations are summed as ticks and shown as total hours, minutes and seconds.
            vm.OnlineDurationTimeSpan.Value = ToSpecifiedTimeFormat(filteredRecords.Sum(r => { return r.Duration; }));
        }

        /// <summary>
        /// Queues on the GUI dispatcher the same refresh as a timer tick.
        /// </summary>
        public void UpdateValues()
        {
            _guiDispatcher.BeginInvoke(new Action(() =>
            {
                DoUpdate();
            }));
        }

        private void SetNoDataAdvice(bool showAdvice)
        {
            vm.NoDataShownAdviseVisibility.Value = showAdvice ? Visibility.Visible : Visibility.Hidden;
            // The number of checked types selects one of two messages: one for exactly one checked
            // type, the other for zero or several.
            int countSetTypes = (vm.ConnectionTypeWLAN.Value ? 1 : 0) + (vm.ConnectionTypeModem.Value ? 1 : 0) + (vm.ConnectionTypeHotSpot.Value ? 1 : 0) + (vm.ConnectionTypeDSL.Value ? 1 : 0);
            if (countSetTypes == 1)
            {
                vm.NoDataShownAdviseText.Value = "Es besteht aktuell keine Verbindung über die gewählte Verbindungsart.";
            }
            else
            {
                vm.NoDataShownAdviseText.Value = "Es besteht aktuell keine Verbindung über eine der gewählten Verbindungsarten.";
            }
        }

        /// <summary>
        /// A null record clears the three fields to empty strings.
        /// </summary>
        private void SetEntriesForCurrentConnection(ConnectionRecord record)
        {
            vm.DownloadCurrent.Value = record != null ? ToMegaByte(record.DownloadVolumeInBytes) : string.Empty;
            vm.UploadCurrent.Value = record != null ? ToMegaByte(record.UploadedVolumeInBytes) : string.Empty;
            vm.OnlineDurationCurrent.Value = record != null ? ToSpecifiedTimeFormat(record.Duration) : string.Empty;
        }

        private void SetEntriesForLastConnection(ConnectionRecord record)
        {
            vm.DownloadLast.Value = record != null ? ToMegaByte(record.DownloadVolumeInBytes) : string.Empty;
            vm.UploadLast.Value = record != null ? ToMegaByte(record.UploadedVolumeInBytes) : string.Empty;
            vm.OnlineDurationLast.Value = record != null ? ToSpecifiedTimeFormat(record.Duration) : string.Empty;
        }

        /// <summary>
        /// Tells whether a record belongs to a checked type; each type rule is tried in turn, and
        /// null records or unchecked types give false.
        /// </summary>
        private bool IsUIValidConnection(ConnectionRecord record)
        {
            if (record == null)
            {
                return false;
            }

            if (record.WideConnectionType == WideAreaNetworkType.DSL && vm.ConnectionTypeDSL.Value)
            {
                return true;
            }
            if (record.WideConnectionType == WideAreaNetworkType.ISDN_Analog && vm.ConnectionTypeModem.Value)
            {
                return true;
            }
            if (record.WideConnectionType == WideAreaNetworkType.HOTSPOT && vm.ConnectionTypeHotSpot.Value)
            {
                return true;
            }
            if (record.WideConnectionType == WideAreaNetworkType.Undefined &&
                record.LocalConnectionType == LocalAreaNetworkType.WLAN &&
                vm.ConnectionTypeWLAN.Value)
            {
                return true;
            }

            return false;
        }

        private long GetFromTicks()
        {
            LastMonthInterval timeLastMonth = GetMonthDateIntervalForLastMonth();

            // With the last-month option set, the date pickers are ignored; an empty From picker
            // means no lower bound.
            if (vm.TimeSpanMonth.Value.HasValue && vm.TimeSpanMonth.Value.Value == true)
            {
                return timeLastMonth.From.Ticks;
            }

            return vm.DateTimeFrom.Value.HasValue ? vm.DateTimeFrom.Value.Value.Ticks : DateTime.MinValue.Ticks;
        }

        private long GetToTicks()
        {
            LastMonthInterval timeLastMonth = GetMonthDateIntervalForLastMonth();

            if (vm.TimeSpanMonth.Value.HasValue && vm.TimeSpanMonth.Value.Value == true)
            {
                // One day is added so records ending during the last day of the month still count.
                return timeLastMonth.To.Ticks+ TimeSpan.FromDays(1).Ticks;
            }

            // The same one-day extension applies to the chosen To date; an empty To picker means
            // no upper bound.
            return vm.DateTimeTo.Value.HasValue ? vm.DateTimeTo.Value.Value.Ticks + TimeSpan.FromDays(1).Ticks : DateTime.MaxValue.Ticks;
        }

        private string ToSpecifiedTimeFormat(long ticks)
        {
            // Zero gives an empty field rather than 00:00:00.
            if (ticks == 0)
            {
                return string.Empty;
            }

            var timeSpan = TimeSpan.FromTicks(ticks);
            // Hours are not wrapped at 24: 90,000 seconds give 25:00:00.
            return string.Format("{0:D2}:{1:d2}:{2:d2}", (int)System.Math.Floor(timeSpan.TotalHours), timeSpan.Minutes, timeSpan.Seconds);
        }

        private string ToMegaByte(long bytes)
        {
            if (bytes == 0)
            {
                return string.Empty;
            }

            // Converts to binary megabytes with the F format, which uses the culture's default
            // decimals: 1,572,864 bytes give 1.50 where that default is two.
            return ((double)(bytes) / (1024 * 1024)).ToString("F");
        }

        /// <summary>
        /// The queries run on the thread that raised the event, and only the view-model writes are
        /// posted to _guiDispatcher; checked states are left as they are.
        /// </summary>
        private void ConnectionChanged(object sender, ConnectionChangedEventArgs args)
        {
            bool isInWlan = true;
            bool isInWwan = true;
            bool isInModem = true;
            bool isInHotSpot = true;

            DoEntriesOfTypeExist(out isInWlan, out isInWwan, out isInModem, out isInHotSpot);

            _guiDispatcher.BeginInvoke(new Action( () =>
            {
                EnableCheckBoxes(isInWlan, isInWwan, isInModem, isInHotSpot);
            }));
        }

        /// <summary>
        /// Runs one query per type, each with only that type selected, to learn which types have
        /// any stored records; the out values reflect only the callbacks that have run by the time
        /// __catcher.Invoke returns.
        /// </summary>
        private void DoEntriesOfTypeExist(out bool DSL, out bool WLAN, out bool Modem, out bool HotSpot)
        {
            bool isInDSL = false;
            bool isInWlan = false;
            bool isInModem = false;
            bool isInHotSpot = false;

            __catcher.Invoke(() =>
            {
                manager.DoQuery(true, false, false, false, result =>
                {
                    if (result.Count() > 0)
                    {
                        isInDSL = true;
                    }
                });
                manager.DoQuery(false, true, false, false, result =>
                {
                    if (result.Count() > 0)
                    {
                        isInWlan = true;
                    }
                });
                manager.DoQuery(false, false, true, false, result =>
                {
                    if (result.Count() > 0)
                    {
                        isInModem = true;
                    }
                });
                manager.DoQuery(false, false, false, true, result =>
                {
                    if (result.Count() > 0)
                    {
                        isInHotSpot = true;
                    }
                });
            });

            DSL = isInDSL;
            WLAN = isInWlan;
            Modem = isInModem;
            HotSpot = isInHotSpot;
        }

        private void EnableCheckBoxes(bool DSL, bool WLAN, bool Modem, bool HotSpot)
        {
            vm.ConnectionTypeDSLEnabled.Value = DSL;
            vm.ConnectionTypeHotSpotEnabled.Value = HotSpot;
            vm.ConnectionTypeModemEnabled.Value = Modem;
            vm.ConnectionTypeWLANEnabled.Value = WLAN;
        }

        /// <summary>
        /// Immutable pair of month bounds returned by GetMonthDateIntervalForLastMonth.
        /// </summary>
        private class LastMonthInterval
        {
            public LastMonthInterval(DateTime from, DateTime to)
            {
                this.From = from;
                this.To = to;
            }

            public DateTime From { get; private set; }

            public DateTime To { get; private set; }
        }
    }
}
