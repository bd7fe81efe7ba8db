using System.Windows;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Text and state of one button of the bottom navigation bar.
    /// </summary>
    public class NavigBottomParameter
    {
        public string Text { get; set; }
        public Visibility Visi { get; set; }
        public bool Enabled { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }

        public NavigBottomParameter()
        {
        }

        public NavigBottomParameter(string text, Visibility visi, bool enabled)
            : this(text, visi, enabled, false, false)
        {
        }

        public NavigBottomParameter(string text, Visibility visi, bool enabled, bool isDefault)
            : this(text, visi, enabled, isDefault, false)
        {
        }

        public NavigBottomParameter(string text, Visibility visi, bool enabled, bool isDefault, bool isCancel)
        {
            Text = text;
            Visi = visi;
            Enabled = enabled;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }
    }
}
