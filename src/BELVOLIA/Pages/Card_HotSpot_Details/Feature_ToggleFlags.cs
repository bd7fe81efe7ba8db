namespace BELVOLIA.Pages.Card_HotSpot_Details
{
    /// <summary>
    /// Feature switches of this card: the hover highlight that the view draws with its focus brush is on.
    /// </summary>
    internal static class Feature_ToggleFlags
    {
        internal const bool Flag_CARDHOVERHIGHLIGHT = true;
    }
}
