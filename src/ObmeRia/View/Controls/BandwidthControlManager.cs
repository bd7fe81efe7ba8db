/*
 * Keeps a list of bandwidth samples for display, each holding its raw rate and that rate scaled
 * against the largest rate currently shown. AddEntry may be called from any thread and queues the
 * work on the GUI dispatcher. There, NormalizeAndAdd first updates the shared maximum _MaxRate,
 * rescales every existing item if the maximum changed, and then appends the new item. Exceptions
 * in that step go to the trace catcher. A click command is forwarded as the ControlClicked event.
 */
using System;
using System.Linq;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using Common;
using System.Windows.Threading;
using Fendavel.CommonUtils;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// NormValue holds rate divided by the current maximum and is rewritten in place through its
    /// Value when the maximum changes. AbsoluteValue keeps the raw rate so the item can be
    /// rescaled.
    /// </summary>
    public class BwItem
    {
        public BwItem(float normValue, double absoluteValue)
        {
            NormValue = new ObmeRia.MView.DatabindingHelper.MViewType<float>(normValue);
            AbsoluteValue = absoluteValue;
        }

        public ObmeRia.MView.DatabindingHelper.MViewType<float> NormValue { get; set; }

        public double AbsoluteValue { get; set; }

        public override string ToString()
        {
            return "NormValue:" + this.NormValue + " AbsoluteValue" + AbsoluteValue;
        }
    }

    public class BandwidthControlManager
    {
        //-------------------
        //Methodes
        //-------------------
        #region Methodes

        public event EventHandler ControlClicked;
        private void RaiseControlClicked()
        {
            if (ControlClicked != null)
                ControlClicked(this, null);
        }

        #endregion

        #region Properties

        public CustomObservableCollection<BwItem> BwItems { get; set; }

        public CustomCommandTarget CCTControlClicked { get; private set; }

        #endregion

        void CCTControlClicked_Executed(object sender, object parameter)
        {
            RaiseControlClicked();
        }

        public BandwidthControlManager(Dispatcher guiDispatcher, ITrace tracer)
        {
            ParameterTester.TestObjectArgumentsOnNull(new object[] {guiDispatcher, tracer});
            _doOnGuiDispatcher = DispatcherHelper.CreateDoOnDispatcher(guiDispatcher, System.Windows.Threading.DispatcherPriority.Normal);
            _tracer = tracer;
            _traceCatcher = LambdaCatchCreator.CreateTraceCatcher(_tracer);
            CCTControlClicked = new CustomCommandTarget();
            CCTControlClicked.Executed += CCTControlClicked_Executed;

            BwItems = new CustomObservableCollection<BwItem>();
        }

        /// <summary>
        /// _MaxRate is not cleared here. With the list empty, the next DoWeHaveToNormalizeAll call
        /// sets it to that entry's rate, or to 0 if the rate is negative.
        /// </summary>
        public void Reset()
        {
            BwItems.Clear();
        }

        public void AddEntry(double bandwidth)
        {
            //Dispatch: Because the Entries can be added from a thread != guiThread
            _doOnGuiDispatcher(() =>
            {
                NormalizeAndAdd(bandwidth);
            });
        }

        /// <summary>
        /// The maximum check must run before Normalize, because it may change the _MaxRate that
        /// both the rescale and the new item read.
        /// </summary>
        private void NormalizeAndAdd(double rate)
        {
            _traceCatcher(() =>
            {
                if (DoWeHaveToNormalizeAll(rate))
                    NormalizeAll();
                BwItem bwItem = new BwItem(Normalize(rate), rate);
                BwItems.Add(bwItem);
            });
        }

        public double GetMaxRate()
        {
            return _MaxRate;
        }

        /// <summary>
        /// Example: rate 5 with _MaxRate 20 gives 0.25. While the maximum is still 0, 0/0 gives NaN
        /// and 5/0 gives infinity, and both map to 0.
        /// </summary>
        private float Normalize(double rate)
        {
            float normRate = 0.0f;
            try
            {
                normRate = (float)(rate / _MaxRate);
                return ((float.IsInfinity(normRate) || float.IsNaN(normRate) ? 0.0f : normRate));
            }
            catch (Exception ex)
            {
                _tracer.Writeline("Catched {0} while trying to normalize: {1} to {2}", ex.GetType().Name, rate, _MaxRate);
                return 0.0f;
            }
        }
        
        private double _MaxRate = 0.0;
        /// <summary>
        /// Returns false only when the maximum still belongs to a shown item. Example: with max 10
        /// and items 4 and 10, rate 7 reaches item 10 and returns false, while rate 12 sets the
        /// maximum to 12 and returns true. If no item matches, the maximum becomes the larger of
        /// the biggest item and rate, and the method returns true even if the value did not change.
        /// </summary>
        private bool DoWeHaveToNormalizeAll(double rate)
        {
            if (rate > this._MaxRate)
            {
                this._MaxRate = rate;
                return true;
            }
            double maxRateInGraph = 0.0;
            foreach (BwItem bwItem in this.BwItems)
            {
                if (bwItem.AbsoluteValue == this._MaxRate)
                    return false;
                else if (bwItem.AbsoluteValue > maxRateInGraph)
                    maxRateInGraph = bwItem.AbsoluteValue;
            }
            this._MaxRate = ((maxRateInGraph > rate) ? maxRateInGraph : rate);
            return true;
        }

        private void NormalizeAll()
        {
            foreach (BwItem item in BwItems)
            {
                item.NormValue.Value = Normalize(item.AbsoluteValue);
            }
        }

        private DoOnDispatcherDelegate _doOnGuiDispatcher;
        private Fendavel.CommonUtils.ITrace _tracer;
        private Fendavel.CommonUtils.DoWithLambdaCatch _traceCatcher;        
    }
}
