// STAND-IN: the text table this page reads its list texts from
// (S.C.GetCIListVMENUM_CIList_sItem_text) is missing. It decodes nothing and hands on to the global R stand-in
// of 053 ("#" + the item's name).
namespace BELVOLIA.OM2bPages.PageOM2b_Security
{
    internal static class S
    {
        internal static class C
        {
            internal static string GetCIListVMENUM_CIList_sItem_text(CIListItemEnum item)
            {
                return global::R.S(item.ToString());
            }
        }
    }
}
