/*
 * Holds the bindable state of the connection statistics page. This state covers which connection
 * types are selected, whether the last month or a custom date range is chosen, the range bounds,
 * and the text figures for online time, download and upload over the chosen span, the current
 * connection and the last connection. Each change to a connection type, a time-span choice or a
 * date is answered by a call to vml.UpdateValues, which refreshes the figures. The two time-span
 * handlers keep the month and custom choices mutually exclusive. The two date handlers bound each
 * picker by the other's value so a range cannot end before it starts.
 */
using System;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;


namespace DlgManagerNS.Pages.PageDlgConnectionStatistics
{
    public class VMPageDlgConnectionStatistics : VMPageBase
    {
        /// <summary>
        /// Looked up through GetVML on each access rather than stored; every handler below routes
        /// its refresh through it.
        /// </summary>
        public VMLPageDlgConnectionStatistics vml { get { return GetVML<VMLPageDlgConnectionStatistics>(); } }
        /// <summary>
        /// Do not use 'param' in ctor, since its not yet initialized!!
        /// </summary>
        public DlgConnectionStatisticsParameter param { get { return vml.GetParam<DlgConnectionStatisticsParameter>(); } }
       
        //DataBinding
        public MViewType<bool> ConnectionTypeDSL { get; set; }
        public MViewType<bool> ConnectionTypeWLAN { get; set; }
        public MViewType<bool> ConnectionTypeModem { get; set; }
        public MViewType<bool> ConnectionTypeHotSpot { get; set; }
        public MViewType<bool> ConnectionTypeDSLEnabled { get; set; }
        public MViewType<bool> ConnectionTypeWLANEnabled { get; set; }
        public MViewType<bool> ConnectionTypeModemEnabled { get; set; }
        public MViewType<bool> ConnectionTypeHotSpotEnabled { get; set; }


        /// <summary>
        /// Setting either TimeSpanMonth or TimeSpanCustom to true makes its handler clear the
        /// other.
        /// </summary>
        public MViewType<Nullable<bool>> TimeSpanMonth { get; set; }
        public MViewType<Nullable<bool>> TimeSpanCustom { get; set; }
        /// <summary>
        /// Both dates start null; DateTimeFromMaximum starts at DateTime.MaxValue and
        /// DateTimeToMinimum at DateTime.MinValue, so neither picker is bounded until a date is
        /// picked.
        /// </summary>
        public MViewType<Nullable<DateTime>> DateTimeFrom { get; set; }
        public MViewType<Nullable<DateTime>> DateTimeTo { get; set; }
        public MViewType<DateTime> DateTimeFromMaximum { get; set; }
        public MViewType<DateTime> DateTimeToMinimum { get; set; }
        /// <summary>
        /// True only while the custom span is chosen; it starts false because the month span is the
        /// default.
        /// </summary>
        public MViewType<bool> DateTimePickerEnabled { get; set; }
        //zeit online
        public MViewType<String> OnlineDurationTimeSpan { get; set; }
        //datenvolumen runter
        public MViewType<String> DownloadTimeSpan { get; set; }
        //datenvolumen hoch
        public MViewType<String> UploadTimeSpan { get; set; }

        //current
        //zeit online
        public MViewType<String> OnlineDurationCurrent { get; set; }
        //datenvolumen runter
        public MViewType<String> DownloadCurrent { get; set; }
        //datenvolumen hoch
        public MViewType<String> UploadCurrent { get; set; }

        //last
        //zeit online
        public MViewType<String> OnlineDurationLast { get; set; }
        //datenvolumen runter
        public MViewType<String> DownloadLast { get; set; }
        //datenvolumen hoch
        public MViewType<String> UploadLast { get; set; }

        /// <summary>
        /// Start as an empty text and Hidden; this class sets them only for the designer.
        /// </summary>
        public MViewType<String> NoDataShownAdviseText { get; set; }
        public MViewType<System.Windows.Visibility> NoDataShownAdviseVisibility { get; set; }


        #region Constructor and Deconstructor

        /// <summary>
        /// Handlers are attached only after every field has its initial value, so the constructor
        /// sets no value that would run a handler and call into vml during construction.
        /// </summary>
        public VMPageDlgConnectionStatistics()
        {
            //  ConnectionTypeSelect
            ConnectionTypeDSL = new MViewType<bool>(false);
            ConnectionTypeWLAN = new MViewType<bool>(false);
            ConnectionTypeModem = new MViewType<bool>(false);
            ConnectionTypeHotSpot = new MViewType<bool>(false);

            ConnectionTypeDSLEnabled = new MViewType<bool>(false);
            ConnectionTypeWLANEnabled = new MViewType<bool>(false);
            ConnectionTypeModemEnabled = new MViewType<bool>(false);
            ConnectionTypeHotSpotEnabled = new MViewType<bool>(false);
         
            //  TimeSpanSelect
            TimeSpanMonth = new MViewType<Nullable<bool>>(true);
            TimeSpanCustom = new MViewType<Nullable<bool>>(false);
            DateTimeFrom = new MViewType<Nullable<DateTime>>(null);
            DateTimeTo = new MViewType<Nullable<DateTime>>(null);

            DateTimeFromMaximum = new MViewType<DateTime>(DateTime.MaxValue);
            DateTimeToMinimum = new MViewType<DateTime>(DateTime.MinValue); ;

            DateTimePickerEnabled = new MViewType<bool>(false);

            //  CurrentInfo
            OnlineDurationTimeSpan = new MViewType<String>("0");
            DownloadTimeSpan = new MViewType<String>("0");
            UploadTimeSpan = new MViewType<String>("0");

            OnlineDurationCurrent = new MViewType<String>("0");
            DownloadCurrent = new MViewType<String>("0");
            UploadCurrent = new MViewType<String>("0");

            OnlineDurationLast = new MViewType<String>("0");
            DownloadLast = new MViewType<String>("0");
            UploadLast = new MViewType<String>("0");

            NoDataShownAdviseText = new MViewType<String>("");

            NoDataShownAdviseVisibility = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Hidden);

            DateTimeFrom.PropertyChanged += DateTimeFrom_PropertyChanged;
            DateTimeTo.PropertyChanged += DateTimeTo_PropertyChanged;

            ConnectionTypeDSL.PropertyChanged += ConnectionTypeDSL_PropertyChanged;
            ConnectionTypeWLAN.PropertyChanged += ConnectionTypeWLAN_PropertyChanged;
            ConnectionTypeModem.PropertyChanged += ConnectionTypeModem_PropertyChanged;
            ConnectionTypeHotSpot.PropertyChanged += ConnectionTypeHotSpot_PropertyChanged;

            TimeSpanMonth.PropertyChanged += TimeSpanMonth_PropertyChanged;
            TimeSpanCustom.PropertyChanged += TimeSpanCustom_PropertyChanged;
          
            //Workaround: DesignTime without Resources here
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                // In the designer each figure shows its own field name and the no-data advice is
                // made visible, so the layout can be seen without data.
                OnlineDurationTimeSpan.Value = "OnlineDurationTimeSpan";
                DownloadTimeSpan.Value = "DownloadTimeSpan";
                UploadTimeSpan.Value = "UploadTimeSpan";

                OnlineDurationCurrent.Value = "OnlineDurationCurrent";
                DownloadCurrent.Value = "DownloadCurrent";
                UploadCurrent.Value = "UploadCurrent";

                OnlineDurationLast.Value = "OnlineDurationLast";
                DownloadLast.Value = "DownloadLast";
                UploadLast.Value = "UploadLast";

                NoDataShownAdviseText.Value = "Es ist keine aktuelle Verbindung über die gewählten Verbindungsarten vorhanden.";
                NoDataShownAdviseVisibility.Value = System.Windows.Visibility.Visible;
            }
        }

       
        /// <summary>
        /// A non-null To becomes the latest date the From picker allows, e.g. picking day 15 as To
        /// caps From at day 15. A null To leaves the previous cap in place. The figures are
        /// refreshed in both cases.
        /// </summary>
        private void DateTimeTo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (DateTimeTo.Value != null)
            {
                DateTimeFromMaximum.Value = DateTimeTo.Value.Value;
            }

            vml.UpdateValues();
        }

        /// <summary>
        /// A non-null From becomes the earliest date the To picker allows; a null From keeps the
        /// old minimum.
        /// </summary>
        private void DateTimeFrom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (DateTimeFrom.Value != null)
            {
                DateTimeToMinimum.Value = DateTimeFrom.Value.Value;
            }

            vml.UpdateValues();
        }

        /// <summary>
        /// Choosing custom enables the pickers and clears TimeSpanMonth. If that change raises
        /// TimeSpanMonth's handler, the handler sees false, skips its branch and only refreshes, so
        /// the pair does not loop. Unchecking custom only refreshes.
        /// </summary>
        private void TimeSpanCustom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (TimeSpanCustom.Value == true)
            {
                SwitchToCustomTimeSpan();

                TimeSpanMonth.Value = false;
            }

            vml.UpdateValues();
        }  

        /// <summary>
        /// Choosing the month span disables the pickers and clears TimeSpanCustom; already picked
        /// dates are kept, not reset.
        /// </summary>
        private void TimeSpanMonth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (TimeSpanMonth.Value == true)
            {
                SwitchToLastMonth();

                TimeSpanCustom.Value = false;
            }

            vml.UpdateValues();
        }   

        /// <summary>
        /// Turning any connection type on or off only triggers a refresh.
        /// </summary>
        private void ConnectionTypeHotSpot_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            vml.UpdateValues();
        }

        private void ConnectionTypeModem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            vml.UpdateValues();
        }

        private void ConnectionTypeWLAN_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            vml.UpdateValues();
        }

        private void ConnectionTypeDSL_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            vml.UpdateValues();
        }

        /// <summary>
        /// Lets code holding the view model request the same refresh the handlers trigger.
        /// </summary>
        public void UpdateValues()
        {
            vml.UpdateValues();
        }

        /// <summary>
        /// Neither switch touches the dates or their bounds, only whether the pickers can be
        /// edited.
        /// </summary>
        void SwitchToLastMonth()
        {
            DateTimePickerEnabled.Value = false;
        }

        void SwitchToCustomTimeSpan()
        {
            DateTimePickerEnabled.Value = true;
        }

        #endregion
    }
}
