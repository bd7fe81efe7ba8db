/*
 * Two state flags stored on any DependencyObject: a nullable online flag with three states (true,
 * false, null) and a plain status-screen flag. Both are registered with Register, with
 * StateHelperAP as owner, and nothing here reacts to changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

namespace ObmeRia.View.AttachedProperties
{
    public class StateHelperAP
    {
        /// <summary>
        /// With no metadata the default is null, so an unset element reads as neither online nor
        /// offline.
        /// </summary>
        public static readonly DependencyProperty IsOnlineProperty =
           DependencyProperty.Register("IsOnline", typeof(System.Nullable<bool>), typeof(StateHelperAP));

        /// <summary>
        /// Defaults to false when unset.
        /// </summary>
        public static readonly DependencyProperty IsOnStatusScreenProperty =
          DependencyProperty.Register("IsOnStatusScreen", typeof(bool), typeof(StateHelperAP));

        public static System.Nullable<bool> GetIsOnliner(DependencyObject obj)
        {
            return (bool?)obj.GetValue(IsOnlineProperty);
        }

        public static void SetIsOnline(DependencyObject obj, System.Nullable<bool> value)
        {
            obj.SetValue(IsOnlineProperty, value);
        }

        public static bool GetIsOnStatusScreen(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsOnStatusScreenProperty);
        }

        public static void SetIsOnStatusScreen(DependencyObject obj, bool value)
        {
            obj.SetValue(IsOnStatusScreenProperty, value);
        }
    }
}
