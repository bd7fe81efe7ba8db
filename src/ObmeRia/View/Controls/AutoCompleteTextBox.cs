using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Search box that runs CMDTextChangedDelayed with its text once typing has paused for
    /// DelayMilliseconds, so a search does not start on every key.
    /// </summary>
    public class AutoCompleteTextBox : TextBox
    {
        public static readonly RoutedCommand CMDTextChangedDelayed = new RoutedCommand("CMDTextChangedDelayed", typeof(AutoCompleteTextBox));

        private readonly DispatcherTimer _delay;

        public AutoCompleteTextBox()
        {
            _delay = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            _delay.Interval = TimeSpan.FromMilliseconds(DelayMilliseconds);
            _delay.Tick += Delay_Tick;
            TextChanged += (s, e) => { _delay.Stop(); _delay.Start(); };
            Unloaded += (s, e) => _delay.Stop();
        }

        public const int DelayMilliseconds = 500;

        private void Delay_Tick(object sender, EventArgs e)
        {
            _delay.Stop();
            if (CMDTextChangedDelayed.CanExecute(Text, this))
                CMDTextChangedDelayed.Execute(Text, this);
        }
    }
}
