/*
 * Markup extension that supplies XAML with the application's internet availability indicator state
 * object.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using ObmeRia.Model;

namespace ObmeRia.View.Controls
{
    public class INetAvailabilityIndicatorStateExt: MarkupExtension
    {
        public INetAvailabilityIndicatorStateExt()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // This stays null, and null is returned, when Application.Current does not implement
            // ITAHMAppModelMain, so the target property gets null instead of an exception.
            object OM2bMM_INetAvailabilityIndicatorState = null;
            ITAHMAppModelMain OM2bMM = Application.Current as ITAHMAppModelMain;
            if (OM2bMM != null)
            {
                OM2bMM_INetAvailabilityIndicatorState = OM2bMM.GetINetAvailabilityIndicatorState();
            }

            return OM2bMM_INetAvailabilityIndicatorState;
        }
    }
}
