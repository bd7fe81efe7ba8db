using System;
using System.Windows.Threading;

namespace Common
{
    public delegate void DoOnDispatcherDelegate(Action act);
    public static class DispatcherHelper
    {
        /// <summary>
        /// Creates a delegate for executing actions on the specified dispatcher.
        /// </summary>
        /// <param name="dispatcher">The dispatcher to operate on.</param>
        /// <param name="prio">The priority for executing the actions.</param>
        /// <returns>A delegate to pass a certain action to.</returns>
        public static DoOnDispatcherDelegate CreateDoOnDispatcher(System.Windows.Threading.Dispatcher dispatcher, DispatcherPriority prio)
        {
            return new DoOnDispatcherDelegate((Action act) => { dispatcher.BeginInvoke(prio, act); });
        }
    }
}
