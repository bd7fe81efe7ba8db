using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Password field that shows the password as plain text. Its data is a
    /// PasswordBoxPlainTextDatabinding (the property PasswordData, else the DataContext): the
    /// text is its Passwd, and typing into a field whose password already existed marks
    /// ExistingPasswdWasChanged.
    /// </summary>
    public class PasswordBoxPlainText : TextBox
    {
        public static readonly DependencyProperty PasswordDataProperty =
            DependencyProperty.Register("PasswordData", typeof(PasswordBoxPlainTextDatabinding), typeof(PasswordBoxPlainText),
                new PropertyMetadata(null, (d, e) => ((PasswordBoxPlainText)d).ShowPassword()));

        private bool _showing;

        public PasswordBoxPlainText()
        {
            DataContextChanged += (s, e) => ShowPassword();
            TextChanged += PasswordBoxPlainText_TextChanged;
        }

        public PasswordBoxPlainTextDatabinding PasswordData
        {
            get { return (PasswordBoxPlainTextDatabinding)GetValue(PasswordDataProperty); }
            set { SetValue(PasswordDataProperty, value); }
        }

        private PasswordBoxPlainTextDatabinding Data
        {
            get { return PasswordData ?? DataContext as PasswordBoxPlainTextDatabinding; }
        }

        private void ShowPassword()
        {
            PasswordBoxPlainTextDatabinding data = Data;
            if (data == null || data.Passwd == null)
                return;
            _showing = true;
            Text = data.Passwd.Value ?? string.Empty;
            _showing = false;
        }

        private void PasswordBoxPlainText_TextChanged(object sender, TextChangedEventArgs e)
        {
            PasswordBoxPlainTextDatabinding data = Data;
            if (_showing || data == null)
                return;
            data.Passwd.Value = Text;
            if (data.PasswordExists.Value == true)
                data.ExistingPasswdWasChanged.Value = true;
        }
    }
}
