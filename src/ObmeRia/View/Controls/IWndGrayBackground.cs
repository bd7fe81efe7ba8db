/*
 * Two separate interfaces declare the same owner-taking ShowDialog with the nullable result of WPF
 * dialogs.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls {
    public interface IWndGrayBackground {
        bool? ShowDialog(Window owner);
    }

    public interface IWndGrayBackgroundChild {
        bool? ShowDialog(Window owner);
    }
}
