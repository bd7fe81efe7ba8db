/*
 * Stores a TaskbarPos value on any DependencyObject through static Get and Set accessors; nothing
 * here reacts to a change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using MWindowsFormsHlp;

namespace ObmeRia.View.AttachedProperties
{
    public class NotificationAP
    {

        /// <summary>
        /// Registered with Register rather than RegisterAttached, with NotificationAP as owner and
        /// no metadata.
        /// </summary>
        public static readonly DependencyProperty TaskBarPosProperty =
           DependencyProperty.Register("TaskBarPos", typeof(TaskbarPos), typeof(NotificationAP));

        public static TaskbarPos GetTaskBarPos(DependencyObject obj)
        {
            return (TaskbarPos)obj.GetValue(TaskBarPosProperty);
        }

        public static void SetTaskBarPos(DependencyObject obj, TaskbarPos value)
        {
            obj.SetValue(TaskBarPosProperty, value);
        }


    }
}
