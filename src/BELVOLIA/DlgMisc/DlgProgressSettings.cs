namespace DlgMisc
{
    /// <summary>
    /// The argument handed to a DlgTProgress worker: the range of its progress bar. The values the
    /// worker reports with ReportProgress lie between StartIncValue and EndIncValue. Callers derive
    /// from it to hand their own data to the worker.
    /// </summary>
    public class DlgProgressSettings
    {
        public int StartIncValue { get; set; }

        public int EndIncValue { get; set; }

        public DlgProgressSettings()
        {
            StartIncValue = 0;
            EndIncValue = 100;
        }
    }
}
