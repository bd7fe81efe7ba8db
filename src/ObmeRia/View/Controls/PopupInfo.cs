/*
 * Declares the popup content modes, whether a popup was opened automatically or manually, and the
 * four pointer corners.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObmeRia.View.Controls {
    public enum PopupInfoMode {
        none,
        connection,
        hotspot,
        hotspotNoLoginData
    }

    public enum PopupStartedMode
    {
        automatic,
        manual
    }

    public enum PointerPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
