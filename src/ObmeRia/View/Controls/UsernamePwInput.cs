/*
 * A WPF templated control that exposes paired string properties (each "...Input" with a "...Txt"),
 * two nullable flags and two change flags as dependency properties, so a style and template can
 * bind to them. Its visual tree comes entirely from the template found through the default style
 * key, and that template must supply a TextBox named PART_tbxUserName or OnApplyTemplate throws.
 * Focus handling passes through shared state: OnKeyDown records a Shift+Tab press in
 * _place_focus_outside, the next OnGotFocus uses that flag to move focus to the previous element
 * rather than the next one, and OnLostFocus resets it.
 */
namespace ObmeRia.View.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Declares the required part for template authors; the attribute enforces nothing itself, and
    /// the actual check is in OnApplyTemplate.
    /// </summary>
    [TemplatePart(Name = "PART_tbxUserName", Type = typeof(TextBox))]
    public class UsernamePwInput : Control
    {
        /// <summary>
        /// Must equal the Name in the TemplatePart attribute above, because OnApplyTemplate looks
        /// the part up by this string and stores it in the field below.
        /// </summary>
        private const string TextBoxUserNameTemplateName = "PART_tbxUserName";
        private TextBox _templateTextBoxUserName;

        /// <summary>
        /// Built once and reused by every OnGotFocus call, one request for each navigation
        /// direction.
        /// </summary>
        private TraversalRequest _dirNext = new TraversalRequest(FocusNavigationDirection.Next);
        private TraversalRequest _dirPrev = new TraversalRequest(FocusNavigationDirection.Previous);

        /// <summary>
        /// Registers every dependency property without metadata, so each string or nullable
        /// property defaults to null and each bool property to false, and no change callbacks run
        /// when values change.
        /// </summary>
        static UsernamePwInput()
        {
            UserNameInputProperty = DependencyProperty.Register("UserNameInput", typeof (string), typeof (UsernamePwInput));
            UserNameTxtProperty = DependencyProperty.Register("UserNameTxt", typeof(string), typeof(UsernamePwInput));
            MelroBexNrInputProperty = DependencyProperty.Register("MelroBexNrInput", typeof(string), typeof(UsernamePwInput));
            MelroBexNrTxtProperty = DependencyProperty.Register("MelroBexNrTxt", typeof(string), typeof(UsernamePwInput));
            KennwortInputProperty = DependencyProperty.Register("KennwortInput", typeof(string), typeof(UsernamePwInput));
            KennwortTxtProperty = DependencyProperty.Register("KennwortTxt", typeof(string), typeof(UsernamePwInput));
            PasswdTxtProperty = DependencyProperty.Register("PasswdTxt", typeof(string), typeof(UsernamePwInput));
            PasswdInputProperty = DependencyProperty.Register("PasswdInput", typeof(string), typeof(UsernamePwInput));
            KennungTxtProperty = DependencyProperty.Register("KennungTxt", typeof(string), typeof(UsernamePwInput));
            KennungInputProperty = DependencyProperty.Register("KennungInput", typeof(string), typeof(UsernamePwInput));
            SuffixTxtProperty = DependencyProperty.Register("SuffixTxt", typeof(string), typeof(UsernamePwInput));
            SuffixInputProperty = DependencyProperty.Register("SuffixInput", typeof(string), typeof(UsernamePwInput));
            IsBrirenixStyleProperty = DependencyProperty.Register("IsBrirenixStyle", typeof(bool?), typeof(UsernamePwInput));
            IsPlainTextVisibleTxtProperty = DependencyProperty.Register("IsPlainTextVisibleTxt", typeof(string), typeof(UsernamePwInput));
            PasswordExistsInfoTxtProperty = DependencyProperty.Register("PasswordExistsInfoTxt", typeof(string), typeof(UsernamePwInput));
            PasswordExistsProperty = DependencyProperty.Register("PasswordExists", typeof(bool?), typeof(UsernamePwInput));
            ExistingPasswdWasChangedProperty = DependencyProperty.Register("ExistingPasswdWasChanged", typeof(bool), typeof(UsernamePwInput));
            ExistingKennwortWasChangedProperty = DependencyProperty.Register("ExistingKennwortWasChanged", typeof(bool), typeof(UsernamePwInput));

            // Points the default style lookup at a style keyed on this type, so the control
            // renders nothing unless such a style supplies a template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (UsernamePwInput),
            new FrameworkPropertyMetadata(typeof(UsernamePwInput)));
        }

        /// <summary>
        /// Sets IsBrirenixStyle as a local value, which takes precedence over style setters; a
        /// binding set on the property replaces it.
        /// </summary>
        public UsernamePwInput()
        {
            IsBrirenixStyle = true;
        }

        /// <summary>
        /// Set by a Shift+Tab key press that reaches this control and consumed by the next
        /// OnGotFocus; both OnGotFocus and OnLostFocus clear it.
        /// </summary>
        volatile bool _place_focus_outside;

        public string UserNameInput
        {
            get { return GetValue(UserNameInputProperty) as string; }
            set { SetValue(UserNameInputProperty, value); }
        }

        public string UserNameTxt
        {
            get { return GetValue(UserNameTxtProperty) as string; }
            set { SetValue(UserNameTxtProperty, value); }
        }

        public string MelroBexNrInput
        {
            get { return GetValue(MelroBexNrInputProperty) as string; }
            set { SetValue(MelroBexNrInputProperty, value); }
        }

        public string MelroBexNrTxt
        {
            get { return GetValue(MelroBexNrTxtProperty) as string; }
            set { SetValue(MelroBexNrTxtProperty, value); }
        }

        public string KennwortInput
        {
            get { return GetValue(KennwortInputProperty) as string; }
            set { SetValue(KennwortInputProperty, value); }
        }

        public string KennwortTxt
        {
            get { return GetValue(KennwortTxtProperty) as string; }
            set { SetValue(KennwortTxtProperty, value); }
        }

        public string PasswdTxt
        {
            get { return GetValue(PasswdTxtProperty) as string; }
            set { SetValue(PasswdTxtProperty, value); }
        }

        public string PasswdInput
        {
            get { return GetValue(PasswdInputProperty) as string; }
            set { SetValue(PasswdInputProperty, value); }
        }

        public string KennungTxt
        {
            get { return GetValue(KennungTxtProperty) as string; }
            set { SetValue(KennungTxtProperty, value); }
        }

        public string KennungInput
        {
            get { return GetValue(KennungInputProperty) as string; }
            set { SetValue(KennungInputProperty, value); }
        }

        public string SuffixTxt
        {
            get { return GetValue(SuffixTxtProperty) as string; }
            set { SetValue(SuffixTxtProperty, value); }
        }

        public string SuffixInput
        {
            get { return GetValue(SuffixInputProperty) as string; }
            set { SetValue(SuffixInputProperty, value); }
        }

        public bool? IsBrirenixStyle
        {
            // The as cast unboxes a stored bool and returns null while the property is unset,
            // because it was registered with no default.
            get { return GetValue(IsBrirenixStyleProperty) as bool?; }
            set { SetValue(IsBrirenixStyleProperty, value); }
        }

        public string IsPlainTextVisibleTxt
        {
            get { return GetValue(IsPlainTextVisibleTxtProperty) as string; }
            set { SetValue(IsPlainTextVisibleTxtProperty, value); }
        }

        public string PasswordExistsInfoTxt
        {
            get { return GetValue(PasswordExistsInfoTxtProperty) as string; }
            set { SetValue(PasswordExistsInfoTxtProperty, value); }
        }

        public bool? PasswordExists
        {
            get { return GetValue(PasswordExistsProperty) as bool?; }
            set { SetValue(PasswordExistsProperty, value); }
        }

        public bool ExistingPasswdWasChanged
        {
            // The direct cast is valid even before any set, because a bool property registered
            // without metadata reads false, not null.
            get { return (bool)GetValue(ExistingPasswdWasChangedProperty); }
            set { SetValue(ExistingPasswdWasChangedProperty, value); }
        }

        public bool ExistingKennwortWasChanged
        {
            get { return (bool)GetValue(ExistingKennwortWasChangedProperty); }
            set { SetValue(ExistingKennwortWasChangedProperty, value); }
        }

        public static readonly DependencyProperty UserNameInputProperty;
        public static readonly DependencyProperty UserNameTxtProperty;
        public static readonly DependencyProperty MelroBexNrInputProperty;
        public static readonly DependencyProperty MelroBexNrTxtProperty;
        public static readonly DependencyProperty KennwortInputProperty;
        public static readonly DependencyProperty KennwortTxtProperty;
        public static readonly DependencyProperty PasswdTxtProperty;
        public static readonly DependencyProperty PasswdInputProperty;
        public static readonly DependencyProperty KennungTxtProperty;
        public static readonly DependencyProperty KennungInputProperty;
        public static readonly DependencyProperty SuffixTxtProperty;
        public static readonly DependencyProperty SuffixInputProperty;
        public static readonly DependencyProperty IsBrirenixStyleProperty;
        public static readonly DependencyProperty IsPlainTextVisibleTxtProperty;
        public static readonly DependencyProperty PasswordExistsInfoTxtProperty;
        public static readonly DependencyProperty PasswordExistsProperty;
        public static readonly DependencyProperty ExistingPasswdWasChangedProperty;
        public static readonly DependencyProperty ExistingKennwortWasChangedProperty;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast yields null both when the part is missing and when it is not a TextBox,
            // so both cases reach the throw below.
            _templateTextBoxUserName = this.GetTemplateChild(TextBoxUserNameTemplateName) as TextBox;

            if (_templateTextBoxUserName == null)
            {
                // Any template used for this control must therefore contain a TextBox named
                // PART_tbxUserName; applying one without it fails here.
                throw new System.NullReferenceException("_templateTextBoxUserName is null");
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Reads the element that actually holds keyboard focus, which can be an element inside
            // the template rather than this control; the return below handles no focused element
            // or one that is not a UIElement.
            var focussed_element = Keyboard.FocusedElement as UIElement;

            if (focussed_element == null)
            {
                return;
            }

            if (_place_focus_outside)
            {
                // The flag is reset before focus is moved, so a later focus arrival goes forward
                // again.
                _place_focus_outside = false;
                focussed_element.MoveFocus(_dirPrev);

                return;
            }

            // With no pending Shift+Tab, focus does not stay where it landed but passes on to the
            // next element in tab order.
            focussed_element.MoveFocus(_dirNext);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shift is read from the current keyboard state rather than the event arguments, and
            // the flag is set before base.OnKeyDown, so it is already in place when the base class
            // handles the key.
            if ((e.Key == Key.Tab) && ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift))
            {
                _place_focus_outside = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Any focus loss clears a pending Shift+Tab flag, so it cannot carry over into a
            // later, unrelated focus arrival.
            _place_focus_outside = false;

            base.OnLostFocus(e);
        }
    }
}
