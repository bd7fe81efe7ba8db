using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Combo box the user can type into: the typed text selects the first matching entry.
    /// </summary>
    public class SearchComboBox : ComboBox
    {
        public SearchComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
            StaysOpenOnEdit = true;
        }
    }
}
