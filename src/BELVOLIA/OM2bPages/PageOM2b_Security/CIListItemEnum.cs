namespace BELVOLIA.OM2bPages.PageOM2b_Security
{
    /// <summary>
    /// The list texts of this page that S.C hands out.
    /// </summary>
    internal enum CIListItemEnum
    {
        CIListItem_BtnRefresh
    }
}
