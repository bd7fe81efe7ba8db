/*
 * Implements a custom window title bar that tracks whether the status page is showing, lets the
 * user drag the hosting window, and slides a left navigation panel in and out as a menu toggle
 * button is checked or unchecked. The static fields NavigLeft, TitleMenuFrame, MenuPopup and self
 * are shared by every instance and are assigned outside this class. On Loaded the control creates
 * a default menu button if none was given, builds its storyboards, then hooks button, popup and
 * main window events. Visibility changes retry that hookup while it is still pending. Two flags
 * make an open request wait for a close and the reverse, and a press in the main window outside
 * both the panel and the button closes an open menu.
 */
using ObmeRia.View.AttachedProperties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObmeRia.View.Helper
{
    public class TitleBar : Control, ITitleBarMenu
    {
        /// <summary>
        /// Panel that the open and close storyboards animate, shared by all instances. It must be
        /// set before the menu is toggled or the main window gets a mouse press, because openMenu,
        /// CloseMenu and MainWindow_PreviewMouseDown use it directly.
        /// </summary>
        public static Border NavigLeft;
        public static Frame TitleMenuFrame;
        /// <summary>
        /// Open and close guards: with _ignoreCloseEvnt starting true, a close before any open
        /// returns at once, while the first Checked event is allowed to open.
        /// </summary>
        bool _ignoreOpenEvnt = false;
        bool _ignoreCloseEvnt = true;
        /// <summary>
        /// Stays true until eventRegistration runs while the bar is not collapsed;
        /// CheckEventregistrationAndReregister retries only while it is true.
        /// </summary>
        bool isAreregisterForEventsNeeded = true;
        public static Popup MenuPopup;
        protected System.Windows.Threading.Dispatcher _guiDispatcher;
        /// <summary>
        /// Holds the most recently constructed bar; each constructor overwrites it.
        /// </summary>
        public static TitleBar self;
        public static readonly DependencyProperty MenubuttonProperty =
            DependencyProperty.Register("Menubutton", typeof(ToggleButton), typeof(TitleBar));
        public static readonly DependencyProperty BackbuttonProperty =
            DependencyProperty.Register("Backbutton", typeof(Button), typeof(TitleBar));
        public static readonly DependencyProperty ButtonRightProperty =
            DependencyProperty.Register("ButtonRight", typeof(Button), typeof(TitleBar));

        /// <summary>
        /// Defaults to true, which matches the constructor setting Title to the status page title.
        /// </summary>
        public static readonly DependencyProperty IsOnStatusPageProperty =
            DependencyProperty.Register("IsOnStatusPage", typeof(bool), typeof(TitleBar), new PropertyMetadata(true, OnIsOnStatusPageChanged));
        public ToggleButton Menubutton
        {
            get { return (ToggleButton)GetValue(MenubuttonProperty); }
            set { SetValue(MenubuttonProperty, value); }
        }
        public Button Backbutton
        {
            get { return (Button)GetValue(BackbuttonProperty); }
            set { SetValue(BackbuttonProperty, value); }
        }
        public Button ButtonRight
        {

            get { return (Button)GetValue(ButtonRightProperty); }
            set { SetValue(ButtonRightProperty, value); }
        }
        public bool IsOnStatusPage
        {
            get { return (bool)GetValue(IsOnStatusPageProperty); }
            set
            {
                if (Menubutton != null)
                    Menubutton.SetValue(StateHelperAP.IsOnStatusScreenProperty, value);
                if (NavigLeft != null)
                    NavigLeft.SetValue(StateHelperAP.IsOnStatusScreenProperty, value);

                // The menu button and the navigation border get the status flag before the
                // property itself is stored, even when it is unchanged. A binding or XAML goes
                // straight to SetValue and reaches them through OnIsOnStatusPageChanged.
                SetValue(IsOnStatusPageProperty, value);
            }
        }
        /// <summary>
        /// Runs only when the stored value really changes. NavigLeft is static, so whichever bar
        /// changes last decides the flag on the shared panel.
        /// </summary>
        private static void OnIsOnStatusPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TitleBar bar = d as TitleBar;
            bool value = (bool)e.NewValue;
            if (bar != null && bar.Menubutton != null)
                bar.Menubutton.SetValue(StateHelperAP.IsOnStatusScreenProperty, value);
            if (NavigLeft != null)
                NavigLeft.SetValue(StateHelperAP.IsOnStatusScreenProperty, value);
        }
        /// <summary>
        /// Declared as bool? with default false, so null is also a valid stored value.
        /// </summary>
        public static readonly DependencyProperty IsOnlineProperty =
         DependencyProperty.Register("IsOnline", typeof(bool?), typeof(TitleBar), new PropertyMetadata(false, IsonlineChanged));
        public bool? IsOnline
        {
            get { return (bool?)GetValue(IsOnlineProperty); }
            set { SetValue(IsOnlineProperty, value); }
        }

        private static void IsonlineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// These animations and storyboards stay null until CreateDoubleAnimations runs in
        /// TitleBar_Loaded.
        /// </summary>
        private ThicknessAnimation closeAnimation;
        private ThicknessAnimation openAnimation2;

        private DoubleAnimation opneAimationWidth;
        private DoubleAnimation closeAnimationWidth;

        private Storyboard stbAnimationOpen;
        private Storyboard stbAnimationClose;
        private Storyboard stbColoseAnimationWidth;
        private Storyboard stbOpenAnimationWidth;

        public static readonly DependencyProperty MenuFrameProperty =
            DependencyProperty.Register("MenuFrame", typeof(Frame), typeof(TitleBar));
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TitleBar), new PropertyMetadata(null, OnTitleChanged));
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A title set through a binding or XAML bypasses the Title setter.
            TitleBar bar = d as TitleBar;
            // The string == comparison is case-sensitive: "STATUS" gives true, while "Status" or
            // null gives false.
            if (bar != null)
                bar.IsOnStatusPage = (string)e.NewValue == bar.STATUS_PAGE_TITLE;
        }
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(TitleBar));
        public static readonly DependencyProperty ConnectedOverProperty =
            DependencyProperty.Register("ConnectedOver", typeof(string), typeof(TitleBar));
        public static readonly DependencyProperty MenuContainerProperty =
            DependencyProperty.Register("MenuContainer", typeof(Border), typeof(TitleBar));

        /// <summary>
        /// Panel width in device-independent units; it equals the hard-coded -252 offsets in
        /// CreateDoubleAnimations.
        /// </summary>
        private double MenuWidth = 252;
        private string STATUS_PAGE_TITLE = "STATUS";
        /// <summary>
        /// Milliseconds, used for the margin slides only; the width animations have their own short
        /// durations.
        /// </summary>
        private double ANIMATIONDURATION = 500;
        public TitleBar()
            : base()
        {
            self = this;
            MouseLeftButtonDown += OnTitleBarLeftButtonDown;
            MouseDoubleClick += TitleBar_MouseDoubleClick;
            Loaded += TitleBar_Loaded;
            // Runs before the template is applied, so Menubutton is still null here and only
            // NavigLeft, if already set, gets the status flag.
            Title = STATUS_PAGE_TITLE;

            // Captures the dispatcher of the thread that creates the control.
            _guiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            // The frame is taken over only if the static TitleMenuFrame was assigned before this
            // bar was constructed.
            if (TitleMenuFrame != null)
            {
                MenuFrame = TitleMenuFrame;
            }
            IsVisibleChanged += TitleBar_IsVisibleChanged;

            // Merges the window style dictionary so that FindResource in TitleBar_Loaded can
            // search it.
            ResourceDictionary d = new ResourceDictionary();
            d.Source = new Uri("pack://application:,,,/ObmeRia;Component/View/ControlStyles/SelroliaWindow.xaml");
            this.Resources.MergedDictionaries.Add(d);
            
        }

        private void TitleBar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CheckEventregistrationAndReregister();
        }

        private void TitleBar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Swallow that stupid event!
        }
        void TitleBar_Loaded(object sender, RoutedEventArgs e)
        {
            // FindResource throws when the key is missing; the null check only covers a resource
            // that exists but is not a Style.
            if (Menubutton == null)
            {
                Menubutton = new ToggleButton();
                Menubutton.Margin = new Thickness(0);
                Style m = FindResource("Style_OM2bDropDownButton") as Style;
                if (m != null)
                    Menubutton.Style = m;
            }

            searchButtonsOnBarAnSetReferences();
            // Order matters: the storyboards must exist before eventRegistration hooks Checked,
            // since a check calls openMenu, which starts them.
            CreateDoubleAnimations();
            eventRegistration();
        }

        /// <summary>
        /// The result depends only on whether the static MenuPopup has been assigned.
        /// </summary>
        private bool searchButtonsOnBarAnSetReferences()
        {
            // Bindung zum Template herstellen
            bool res = false;
            var template = Template;
            if (MenuPopup != null)
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Called on every visibility change; it registers only while registration is still pending
        /// and MenuPopup is available.
        /// </summary>
        public void CheckEventregistrationAndReregister()
        {
            if (isAreregisterForEventsNeeded)
            {
                if (searchButtonsOnBarAnSetReferences())
                {
                    eventRegistration();
                }
            }
        }

        private void eventRegistration()
        {
            // While collapsed the pending flag is left as it is, so a later visibility change can
            // retry; otherwise it is cleared.
            if (Visibility == System.Windows.Visibility.Collapsed)
            {
                if (isAreregisterForEventsNeeded)
                    isAreregisterForEventsNeeded = true;
            }
            else
            {
                isAreregisterForEventsNeeded = false;
            }


            if (Menubutton != null)
            {
                // MenuBUtton kann NULL sein, wenn das Control zwar im MainWindow.XMAP definiert ist aber 
                // deshalb noch nicht im VisualTree vorkommt (Dadurch wird die Evntregistrierung auch mehrfach durchgeführt
                // innerhalb dieser Methode wird die Eventregistrierung nur durchgeführt, wenn alles ok ist
                Menubutton.Checked += Menubutton_Checked;
                Menubutton.Unchecked += Menubutton_Unchecked;
            }
            if (MenuPopup != null)
            {
                MenuPopup.Closed += MenuPopup_Closed;
                MenuPopup.Opened += MenuPopup_Opened;
            }
            // Removing before adding keeps exactly one Click handler on ButtonRight however often
            // this runs.
            if (ButtonRight != null)
            {
                ButtonRight.Click -= ButtonRight_Click;
                ButtonRight.Click += ButtonRight_Click;
            }
            // Application.Current.MainWindow must already exist. A preview handler on it sees
            // every press before child elements handle it.
            Application.Current.MainWindow.PreviewMouseDown += MainWindow_PreviewMouseDown; // zum schließen des Menüs
        }

        /// <summary>
        /// Enables or disables instead of hiding; ButtonRight must be set before either call.
        /// </summary>
        public void ShowButtonRight()
        {
            ButtonRight.IsEnabled = true;
        }
        public void HideButtonRight()
        {
            ButtonRight.IsEnabled = false;
        }
        private void ButtonRight_Click(object sender, RoutedEventArgs e)
        {
            OpenWebBrowser();
        }



        /// <summary>
        /// Application.Current must implement ITAHMAppModelMain, otherwise tr is null and the next
        /// call throws. The reporting call is skipped when no reporting object is returned, and
        /// then the default browser starts with an empty string argument.
        /// </summary>
        private void OpenWebBrowser()
        {

            var tr = Application.Current as Model.ITAHMAppModelMain;
            tr.GetIConfiguration();
            var _dorroLorReporting = tr.GetIDorroLorReporting();
            if (_dorroLorReporting != null)
                _dorroLorReporting.SendBrowserOpened();
            Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(string.Empty, true);
        }


        void MenuPopup_Opened(object sender, EventArgs e)
        {
            // Setting the animation inside Opened means it applies to later openings, not the one
            // that just happened.
            MenuPopup.PopupAnimation = PopupAnimation.Slide;
        }

        void MainWindow_LostFocus(object sender, RoutedEventArgs e)
        {
            Menubutton.IsChecked = false;
        }

        private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e)
        {
            CloseMenu();
        }

        bool isReadyToClose = true;
        /// <summary>
        /// Decides whether a press counts as outside the menu. For NavigLeft it checks only the
        /// right edge, using Width, and the top: with Width 252 a press at X 300 is outside. For
        /// the button it checks the right, bottom and top edges. The menu closes only when the
        /// press is outside both and the button is checked; any other press sets isReadyToClose to
        /// false.
        /// </summary>
        void MainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            isReadyToClose = true;
            bool navPos = true;
            bool menuPos = true;
            Point ppponNav = e.GetPosition(NavigLeft);
            if (ppponNav.X > NavigLeft.Width || ppponNav.Y < 0)
            {
                navPos = false;
            }
            if (Menubutton == null)
                return;
            Point ppponBut = e.GetPosition(Menubutton);
            if (ppponBut.X > Menubutton.ActualWidth || ppponBut.Y > Menubutton.ActualHeight || ppponBut.Y < 0)
            {
                menuPos = false;
            }
            if (!navPos && !menuPos)
            {
                if (Menubutton.IsChecked.Value)
                {
                    isReadyToClose = true;
                    CloseMenu();
                    return;
                }
            }
            isReadyToClose = false;

        }

        /// <summary>
        /// A Closed event is treated as unwanted unless the last main window press was judged
        /// outside the menu.
        /// </summary>
        private void MenuPopup_Closed(object sender, EventArgs e)
        {
            if (!isReadyToClose)
            {
                reopenPopup();
            }
        }

        private void reopenPopup()
        {
        }

        private void Menubutton_Unchecked(object sender, RoutedEventArgs e)
        {
            CloseMenu();
        }

        /// <summary>
        /// Setting the flags first makes a second Checked event ignored until CloseMenu runs. The
        /// width grows from 0 to MenuWidth over 50 ms while the margin slides to 0 over
        /// ANIMATIONDURATION. UpdateOpenAnimation must run before Begin so that From reflects the
        /// current margin.
        /// </summary>
        private void openMenu()
        {
            if (_ignoreOpenEvnt) return;

            _ignoreCloseEvnt = false;
            _ignoreOpenEvnt = true;

            NavigLeft.IsEnabled = true;
            stbAnimationOpen.Completed += stbAnimationOpen_Completed;
            stbOpenAnimationWidth.Begin(NavigLeft, HandoffBehavior.SnapshotAndReplace, true);
            UpdateOpenAnimation();
            stbAnimationOpen.Begin(NavigLeft, HandoffBehavior.SnapshotAndReplace, true);
        }

        /// <summary>
        /// Detaches itself, because openMenu attaches this handler again on every open.
        /// </summary>
        void stbAnimationOpen_Completed(object sender, EventArgs e)
        {
            _ignoreCloseEvnt = false;
            stbAnimationOpen.Completed -= stbAnimationOpen_Completed;
        }
        void ITitleBarMenu.CloseMenu()
        {
            CloseMenu();
        }


        /// <summary>
        /// Setting IsChecked to false raises Unchecked, which calls CloseMenu again;
        /// _ignoreCloseEvnt is already true by then, so that call returns at once. Menubutton must
        /// not be null here.
        /// </summary>
        private void CloseMenu()
        {
            if (_ignoreCloseEvnt) return;
            _ignoreCloseEvnt = true;
            _ignoreOpenEvnt = false;

            stbAnimationClose.Completed += stbAnimationClose_Completed;
            UpdateCloseAnimation();
            stbAnimationClose.Begin(NavigLeft, HandoffBehavior.SnapshotAndReplace, true);
            Menubutton.IsChecked = false;
        }

        private void Menubutton_Checked(object sender, RoutedEventArgs e)
        {
            openMenu();
        }

        /// <summary>
        /// Closing the popup raises MenuPopup_Closed, which checks isReadyToClose. The panel is
        /// then disabled and its width drops to 0 over 5 ms, after the margin slide has finished.
        /// </summary>
        void stbAnimationClose_Completed(object sender, EventArgs e)
        {
            if (MenuPopup != null)
            {
                MenuPopup.IsOpen = false;
            }
            stbAnimationClose.Completed -= stbAnimationClose_Completed;
            _ignoreCloseEvnt = true;
            _ignoreOpenEvnt = false;

            NavigLeft.IsEnabled = false;
            stbColoseAnimationWidth.Begin(NavigLeft, HandoffBehavior.SnapshotAndReplace, true);
        }

        /// <summary>
        /// Starting from the current left margin lets a close that interrupts an open continue from
        /// where the panel is: a margin of -100 slides to -252. The top margin stays 44.
        /// </summary>
        private void UpdateCloseAnimation()
        {
            closeAnimation.From = new Thickness(NavigLeft.Margin.Left, 44, 0, 0);
            closeAnimation.To = new Thickness(-MenuWidth, 44, 0, 0);
            closeAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(ANIMATIONDURATION));
        }

        /// <summary>
        /// A left margin of exactly 0 is treated as a start from fully hidden, so From becomes
        /// -252. Any other margin, such as -120 after an interrupted close, is used as it stands.
        /// </summary>
        private void UpdateOpenAnimation()
        {
            openAnimation2.From = new Thickness(NavigLeft.Margin.Left == 0 ? -MenuWidth : NavigLeft.Margin.Left, 44, 0, 0);
            openAnimation2.To = new Thickness(0, 44, 0, 0);
            openAnimation2.Duration = new Duration(TimeSpan.FromMilliseconds(ANIMATIONDURATION));
        }


        /// <summary>
        /// The From and To values set here are overwritten by UpdateOpenAnimation and
        /// UpdateCloseAnimation before each Begin of the margin storyboards. The target element is
        /// given later by Begin(NavigLeft); only the target properties are fixed here.
        /// </summary>
        private void CreateDoubleAnimations()
        {
            closeAnimation = new ThicknessAnimation();
            closeAnimation.From = new Thickness(0, 44, 0, 0);
            closeAnimation.To = new Thickness(-252, 44, 0, 0);
            closeAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(ANIMATIONDURATION));

            opneAimationWidth = new DoubleAnimation();
            opneAimationWidth.From = 0;
            opneAimationWidth.To = MenuWidth;
            opneAimationWidth.Duration = new Duration(TimeSpan.FromMilliseconds(50));

            closeAnimationWidth = new DoubleAnimation();
            closeAnimationWidth.From = MenuWidth;
            closeAnimationWidth.To = 0;
            closeAnimationWidth.Duration = new Duration(TimeSpan.FromMilliseconds(5));

            openAnimation2 = new ThicknessAnimation();
            openAnimation2.From = new Thickness(-252, 44, 0, 0);
            openAnimation2.To = new Thickness(0, 44, 0, 0);
            openAnimation2.Duration = new Duration(TimeSpan.FromMilliseconds(ANIMATIONDURATION));

            Storyboard.SetTargetProperty(closeAnimation, new PropertyPath(FrameworkElement.MarginProperty));
            Storyboard.SetTargetProperty(closeAnimationWidth, new PropertyPath(FrameworkElement.WidthProperty));
            Storyboard.SetTargetProperty(openAnimation2, new PropertyPath(FrameworkElement.MarginProperty));
            Storyboard.SetTargetProperty(opneAimationWidth, new PropertyPath(FrameworkElement.WidthProperty));

            stbAnimationOpen = new Storyboard();
            stbAnimationOpen.Children.Add(openAnimation2);

            stbOpenAnimationWidth = new Storyboard();
            stbOpenAnimationWidth.Children.Add(opneAimationWidth);

            stbAnimationClose = new Storyboard();
            stbAnimationClose.Children.Add(closeAnimation);

            stbColoseAnimationWidth = new Storyboard();
            stbColoseAnimationWidth.Children.Add(closeAnimationWidth);
        }
        static TitleBar()
        {
            // Makes the default style lookup use the TitleBar type key instead of the base Control
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TitleBar), new FrameworkPropertyMetadata(typeof(TitleBar)));
        }

        private void OnTitleBarLeftButtonDown(object sender, MouseEventArgs e)
        {

            // Dragging works only when the bar is part of a Window's template, so that the
            // templated parent is that window.
            Window wnd = this.TemplatedParent as Window;
            if (wnd != null)
                wnd.DragMove();
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            Window wnd = this.TemplatedParent as Window;
            if (wnd != null)
                wnd.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Toggles between maximized and normal; a minimized window becomes maximized.
        /// </summary>
        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            Window wnd = this.TemplatedParent as Window;
            if (wnd != null)
            {
                if (wnd.WindowState == WindowState.Maximized)
                    wnd.WindowState = WindowState.Normal;
                else
                    wnd.WindowState = WindowState.Maximized;
            }
        }
        public Frame MenuFrame
        {
            get { return (Frame)GetValue(MenuFrameProperty); }
            set { SetValue(MenuFrameProperty, value); }
        }
        /// <summary>
        /// The setter updates IsOnStatusPage before storing the title; when the title changes,
        /// OnTitleChanged then computes the same value again.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                IsOnStatusPage = value == STATUS_PAGE_TITLE;
                SetValue(TitleProperty, value);
            }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        /// <summary>
        /// Wraps ConnectedOverProperty, whose registered name is ConnectedOver, unlike this
        /// property name.
        /// </summary>
        public string connetedOver
        {
            get { return (string)GetValue(ConnectedOverProperty); }
            set { SetValue(ConnectedOverProperty, value); }
        }

        public Border MenuContainer
        {
            get { return (Border)GetValue(MenuContainerProperty); }
            set { SetValue(MenuContainerProperty, value); }
        }


    }
}
