/*
 * Declares the image, overlay and band choices for view controls; every enum but VMDGHzMode has
 * Nothing at 0, so an unset field reads as Nothing.
 */
namespace ObmeRia.View.Controls {
    public enum ImageAlignment {
        Nothing,
        TopLeftNoStretch,
        BottomLeftNoStretch,
        StretchAllDirections,
        CenterNoStretch
    }

    public enum OverlayState {
        Nothing,
        X,
        OK,
        Attention
    }

    public enum SolutionErrorDetailsOverlayState
    {
        Nothing,
        X,
        OK,
        Attention
    }

    public enum SolutionErrorDetailsImage
    {
        Nothing,
        X,
        XMiddle,
        Attention,
        KachelHoriLine,
        KachelHoriWLANLine,
        LANRouter,
        WLANRouter,
        OwnPC,
        LAN,
        WLAN,
        RAS_Verbindung,
        Weltkugel,
    }

    /// <summary>
    /// Values 0 to 2 match SolutionErrorDetailsImage, but 3 is Router here and Attention there, so
    /// a numeric cast between them changes meaning.
    /// </summary>
    public enum RouterImage
    {
        Nothing,
        X,
        XMiddle,
        Router
    }

    public enum VMDGHzMode
    {
        GHz24,
        GHz5
    }
}
