/*
 * Shows an online or offline background depending on internet availability and keeps itself
 * positioned against a parent element. The constructor reads the initial state from the
 * application's main-state snapshot and subscribes to main-state changes. Those changes are
 * marshalled to the dispatcher captured at construction before isOnline is set. Any real change of
 * isOnline starts a 1.5-second opacity animation of the offline layer. Size changes of
 * BackGroundParent are hooked in Loaded and in the property setter and unhooked in Unloaded; each
 * one recomputes a negative right margin so that a background wider than its parent overhangs both
 * sides evenly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ObmeRia.MView;
using ObmeRia.Model;
using System.Windows.Threading;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Interaction logic for DynamicBackGround.xaml
    /// </summary>
    public partial class DynamicBackGround : UserControl
    {
        public DynamicBackGround()
        {
            _guiDispatcher = Dispatcher.CurrentDispatcher;
            // Application.Current must implement IOM2b_ModelMain; otherwise the cast yields null
            // and the MainState_Snap read below throws.
            _om2bMM = (Application.Current as IOM2b_ModelMain);
            InitializeComponent();

            VMDMain vmdMain = _om2bMM.MainState_Snap;
            // This runs after InitializeComponent because a snapshot always makes isOnline differ
            // from its initial null, which starts an animation on the XAML-defined layers. Without
            // a snapshot the state stays null.
            if (vmdMain != null)
                isOnline = vmdMain.INetAvailable.GetValueOrDefault(false);
            else
                _isOnline = null;

            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            _om2bMM.GetMainStateMgmt().MainStateChanged += new EventHandler<VMDMainStateEventArgs>(INetAvailabilityIndicatorStateBindingTarget_MainStateChanged);

            this.Loaded += new RoutedEventHandler(DynamicBackGround_Loaded);
            this.Unloaded += new RoutedEventHandler(DynamicBackGround_Unloaded);
        }

        private void DynamicBackGround_Unloaded(object sender, RoutedEventArgs e)
        {
            BackGroundParent.SizeChanged -= _BackGroundParent_SizeChanged;
        }

        /// <summary>
        /// BackGroundParent must already be set when the control loads, because it is dereferenced
        /// here. The position is computed once here because no size change may follow.
        /// </summary>
        private void DynamicBackGround_Loaded(object sender, RoutedEventArgs e)
        {
            BackGroundParent.SizeChanged += _BackGroundParent_SizeChanged;
            UpdatePosition();
        }

        private void INetAvailabilityIndicatorStateBindingTarget_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            // The event can arrive off the GUI thread, so the update is queued on the captured
            // dispatcher. The callback returns null only because DispatcherOperationCallback must
            // return an object.
            _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DispatcherOperationCallback((object A) =>
            {
                isOnline = e._newState.INetAvailable.GetValueOrDefault(false);
                return null;
            }), null);
        }

        public FrameworkElement BackGroundParent
        {
            get { return (FrameworkElement)GetValue(BackGroundParentProperty); }
            // This hooking runs only when the CLR setter is called; values set through SetValue,
            // as XAML bindings do, skip it, which leaves Loaded to attach the handler. Removing
            // the handler before adding it keeps a reassignment of the same element from
            // registering it twice.
            set {
                if (value == null && _BackGroundParent != null)
                {
                    _BackGroundParent.SizeChanged -= _BackGroundParent_SizeChanged;                    
                }
                _BackGroundParent = value;
                if (_BackGroundParent != null)
                {
                    _BackGroundParent.SizeChanged -= _BackGroundParent_SizeChanged;
                    _BackGroundParent.SizeChanged += _BackGroundParent_SizeChanged;
                }

                SetValue(BackGroundParentProperty, value); }
        }

        public static readonly DependencyProperty BackGroundParentProperty = 
                        DependencyProperty.Register("BackGroundParent",
                         typeof(FrameworkElement), typeof(DynamicBackGround));

        protected readonly IOM2b_ModelMain _om2bMM;
        protected System.Windows.Threading.Dispatcher _guiDispatcher;

        /// <summary>
        /// Also fixes the control's own Width; UpdatePosition uses this value as the width that may
        /// exceed the parent.
        /// </summary>
        public double MaxBackgroundWidth
        {
            get { return _MaxWidth; }
            set { 
                _MaxWidth = value;
                this.Width = value;
            }
        } 

        /// <summary>
        /// Each brush assignment rebuilds OnlineFadeIn and OnlineFadeOut.
        /// </summary>
        public System.Windows.Media.Brush imgBrushOnlineBackground
        {
            get { return BackgroundOnline.Background; }
            set { BackgroundOnline.Background = value;
                creatStoryBoards();
            }
        }

        public System.Windows.Media.Brush imgBrushOfflineBackground
        {
              get { return BackgroundOffline.Background; }
              set { BackgroundOffline.Background = value;
                     creatStoryBoards();
                }
        }

        public Nullable<bool> isOnline
        {
            get { return _isOnline; }
            // The change handler runs before _isOnline is stored and only when the value really
            // differs. A change from null to false still replays the offline fade-in, since
            // OnlineStateChangeTo treats null as offline.
            set {
                    Nullable<bool> oldVal = _isOnline;
                    if (value != oldVal)
                    {
                        OnlineStateChangeTo(value);
                    }
                    _isOnline = value;
                }
        }
        
        private void OnlineStateChangeTo(Nullable<bool> isOnline)
        {
            if (isOnline.GetValueOrDefault(false))
            {
                ShowOnlinebackground();
            }
            else
            {
                ShowOfflineBackbround();
            }

        }

        FrameworkElement _BackGroundParent;
        Double _MaxWidth;
        Nullable<bool> _isOnline;

        private void _BackGroundParent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePosition();
        }

        /// <summary>
        /// Example: MaxBackgroundWidth 1200 and a parent width of 800 give spaceLeft 200 and a
        /// right margin of -200. With the right alignment set in the constructor, the control then
        /// spans -200 to 1000 and is centred on the parent. A parent at least as wide as the
        /// background gives a margin of 0.
        /// </summary>
        private void UpdatePosition()
        {
            double spaceLeft = 0;
            if ((MaxBackgroundWidth - BackGroundParent.ActualWidth) > 0)
            {
                spaceLeft = (MaxBackgroundWidth - BackGroundParent.ActualWidth) / 2;
            }
            this.Margin = new Thickness(0, 0, spaceLeft * -1, 0);
        }

        private void ShowOfflineBackbround()
        {
            // This fades BackgroundOffline in from fully transparent over 1.5 seconds. Because
            // From is fixed at 0, the layer first jumps to transparent if it was already showing.
            Storyboard TimerStoryBoard = new Storyboard();
                DoubleAnimation doubleAnimation = new DoubleAnimation()
                {
                    From = 0,
                    To = 1,
                    Duration = new Duration(TimeSpan.FromSeconds(1.5))
                };
                Storyboard.SetTarget(doubleAnimation, BackgroundOffline);
                Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(UIElement.OpacityProperty));
                TimerStoryBoard.Children.Add(doubleAnimation);
                TimerStoryBoard.Begin();
        }

        private void ShowOnlinebackground()
        {
            // Only BackgroundOffline's opacity is animated, from 1 down to 0; BackgroundOnline is
            // just made visible and is never hidden by this class.
            BackgroundOnline.Visibility = Visibility.Visible;
            Storyboard TimerStoryBoard = new Storyboard();
            DoubleAnimation doubleAnimation = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = new Duration(TimeSpan.FromSeconds(1.5))
            };
            Storyboard.SetTarget(doubleAnimation, BackgroundOffline);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(UIElement.OpacityProperty));
            TimerStoryBoard.Children.Add(doubleAnimation);
            TimerStoryBoard.Begin();
        }

        private void creatStoryBoards()
        {
            OnlineFadeIn = getFadInStoryBoard(BackgroundOnline, BackgroundOffline);
            OnlineFadeOut = getFadOutStoryBoard(BackgroundOnline, BackgroundOffline);
        }

        Storyboard OnlineFadeOut;
        Storyboard OnlineFadeIn;

        /// <summary>
        /// This configures two 2-second Opacity animations, one bringing the online layer from 0 to
        /// 1 and one taking the offline layer from 1 to 0, and returns a new Storyboard named
        /// FadeIn. getFadOutStoryBoard mirrors it with the directions swapped.
        /// </summary>
        Storyboard getFadInStoryBoard(UIElement Onlinebackground, UIElement OfflineBackground)
        {
            DoubleAnimation FadeOutOfflineBackground = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = new Duration(TimeSpan.FromSeconds(2))
            };

            DoubleAnimation FadeInOnlineBackground = new DoubleAnimation()
            {
                From = 0,
                To = 1,
                Duration = new Duration(TimeSpan.FromSeconds(2))
            };

            Storyboard FadeIn = new Storyboard();
            Storyboard.SetTarget(FadeInOnlineBackground, Onlinebackground);
            Storyboard.SetTarget(FadeOutOfflineBackground, OfflineBackground);

            Storyboard.SetTargetProperty(FadeInOnlineBackground, new PropertyPath(UIElement.OpacityProperty));
            Storyboard.SetTargetProperty(FadeOutOfflineBackground, new PropertyPath(UIElement.OpacityProperty));

            return FadeIn;

        }

        Storyboard getFadOutStoryBoard(UIElement Onlinebackground, UIElement OfflineBackground)
        {
            DoubleAnimation FadeOuobleNorBackground = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = new Duration(TimeSpan.FromSeconds(2))
            };

            DoubleAnimation FadeInOfflineBackground = new DoubleAnimation()
            {
                From = 0,
                To = 1,
                Duration = new Duration(TimeSpan.FromSeconds(2))
            };

            Storyboard FadeOut = new Storyboard();
            Storyboard.SetTarget(FadeOuobleNorBackground, Onlinebackground);
            Storyboard.SetTarget(FadeInOfflineBackground, OfflineBackground);

            Storyboard.SetTargetProperty(FadeOuobleNorBackground, new PropertyPath(UIElement.OpacityProperty));
            Storyboard.SetTargetProperty(FadeInOfflineBackground, new PropertyPath(UIElement.OpacityProperty));

            return FadeOut;

        }
    }
}
