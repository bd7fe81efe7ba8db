using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Shows whether the internet is available: a traffic light with its tooltip, bound to an
    /// INetAvailabilityIndicatorStateBindingTarget as DataContext. Pages route the commands of
    /// its links (owner type INetAvailabilityIndicator).
    /// </summary>
    public class INetAvailabilityIndicator : ContentControl
    {
        public INetAvailabilityIndicator()
        {
            TrafficLightLed led = new TrafficLightLed();
            led.SetBinding(TrafficLightLed.StateProperty, new Binding("INetAvailable.Value"));
            led.SetBinding(TrafficLightLed.ToolTipTextProperty, new Binding("ToolTipText.Value"));
            Content = led;
        }
    }
}
