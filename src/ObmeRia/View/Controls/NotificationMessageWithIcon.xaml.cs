/*
 * User control for a notification made of an image and flow document text. The image's size,
 * margins and alignment and the text margin are exposed as dependency properties with defaults.
 * The constructor sets the root element's DataContext to the control itself so that its inner
 * bindings read these properties. Clicks on hyperlinks inside the flow document are reduced to the
 * hyperlink's Tag string and forwarded through the clickedHyperlinkInsideFlowDocument event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;

namespace ObmeRia.View.Controls
{
    public partial class NotificationMessageWithIcon : UserControl
    {
        /// <summary>
        /// Registered without metadata, so it defaults to null and accepts any object; nothing in
        /// this class reads it back.
        /// </summary>
        public static readonly DependencyProperty TextBoxesDataContextProperty = 
            DependencyProperty.Register("TextBoxesDataContext", typeof(object), typeof(NotificationMessageWithIcon));
        public object TextBoxesDataContext
        {
            get { return GetValue(TextBoxesDataContextProperty); }
            set { SetValue(TextBoxesDataContextProperty, value); }
        }

        public NotificationMessageWithIcon()
        {
            InitializeComponent();
            // Pointing only the root element at this control lets inner bindings resolve against
            // its dependency properties, while the control's own DataContext stays inherited from
            // its parent.
            RootElement.DataContext = this;
        }

        /// <summary>
        /// Typed as Enum, so any enum value can be stored boxed; it defaults to null.
        /// </summary>
        public static readonly DependencyProperty ErrorNoProperty =
            DependencyProperty.Register("ErrorNo", typeof(Enum), typeof(NotificationMessageWithIcon));
        public Enum ErrorNo
        {
            get { return (Enum)GetValue(ErrorNoProperty); }
            set { SetValue(ErrorNoProperty, value); }
        }

        public static readonly DependencyProperty NotificationTextProperty =
            DependencyProperty.Register("NotificationText", typeof(FlowDocument), typeof(NotificationMessageWithIcon));
        public FlowDocument NotificationText
        {
            get { return (FlowDocument)GetValue(NotificationTextProperty); }
            set { SetValue(NotificationTextProperty, value); }
        }

        /// <summary>
        /// The default Thickness(5) gives a margin of 5 on each of the four sides.
        /// </summary>
        public static readonly DependencyProperty NotificationTextMarginProperty =
           DependencyProperty.Register("NotificationTextMargin", typeof(Thickness), typeof(NotificationMessageWithIcon), new PropertyMetadata(new Thickness(5)));
        public Thickness NotificationTextMargin
        {
            get { return (Thickness)GetValue(NotificationTextMarginProperty); }
            set { SetValue(NotificationTextMarginProperty, value); }
        }

        /// <summary>
        /// Registered without a default, so the image is null until it is set.
        /// </summary>
        public static readonly DependencyProperty NotificationImageProperty =
           DependencyProperty.Register("NotificationImage", typeof(DrawingImage), typeof(NotificationMessageWithIcon));
        public DrawingImage NotificationImage
        {
            get { return (DrawingImage)GetValue(NotificationImageProperty); }
            set { SetValue(NotificationImageProperty, value); }
        }

        public static readonly DependencyProperty NotificationImageMarginProperty =
            DependencyProperty.Register("NotificationImageMargin", typeof(Thickness), typeof(NotificationMessageWithIcon), new PropertyMetadata(new Thickness(5)));
        public Thickness NotificationImageMargin
        {
            get { return (Thickness)GetValue(NotificationImageMarginProperty); }
            set { SetValue(NotificationImageMarginProperty, value); }
        }

        /// <summary>
        /// The default must be the double 32.0, not the integer 32, because registration rejects a
        /// default whose type differs from the property type.
        /// </summary>
        public static readonly DependencyProperty NotificationImageWidthProperty =
            DependencyProperty.Register("NotificationImageWidth", typeof(Double), typeof(NotificationMessageWithIcon), new PropertyMetadata(32.0));
        public double NotificationImageWidth
        {
            get { return (double)GetValue(NotificationImageWidthProperty); }
            set { SetValue(NotificationImageWidthProperty, value); }
        }

        public static readonly DependencyProperty NotificationImageHeightProperty =
            DependencyProperty.Register("NotificationImageHeight", typeof(Double), typeof(NotificationMessageWithIcon), new PropertyMetadata(32.0));
        public double NotificationImageHeight
        {
            get { return (double)GetValue(NotificationImageHeightProperty); }
            set { SetValue(NotificationImageHeightProperty, value); }
        }

        /// <summary>
        /// Both alignment properties default to Center.
        /// </summary>
        public static readonly DependencyProperty NotificationImageVerticalAlignmentProperty =
            DependencyProperty.Register("NotificationImageVerticalAlignment", typeof(VerticalAlignment), typeof(NotificationMessageWithIcon), new PropertyMetadata(VerticalAlignment.Center));
        public VerticalAlignment NotificationImageVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(NotificationImageVerticalAlignmentProperty); }
            set { SetValue(NotificationImageVerticalAlignmentProperty, value); }
        }

        public static readonly DependencyProperty NotificationImageHorizontalAlignmentProperty =
            DependencyProperty.Register("NotificationImageHorizontalAlignment", typeof(HorizontalAlignment), typeof(NotificationMessageWithIcon), new PropertyMetadata(HorizontalAlignment.Center));
        public HorizontalAlignment NotificationImageHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(NotificationImageHorizontalAlignmentProperty); }
            set { SetValue(NotificationImageHorizontalAlignmentProperty, value); }
        }

        // Hyperlinks im FlowDocument können hier abonniert werden
        public delegate void ClickedHyperlinkInsideFlowDocumentEventHandler(string tag);
        /// <summary>
        /// Raised with the Tag of the clicked hyperlink; it is null when no handler is attached,
        /// which is why the raising code checks it.
        /// </summary>
        public event ClickedHyperlinkInsideFlowDocumentEventHandler clickedHyperlinkInsideFlowDocument;

        // Hyperlinks im FlowDocument abonnieren
        private void SolutionDetailsBtn_Clicked(Object sender, RoutedEventArgs e)
        {
            // This runs as a routed click handler, and a sender that is not a Hyperlink is
            // ignored. The Tag is cast to String, so a non-string Tag throws InvalidCastException
            // and a missing Tag is passed on as null.
            Hyperlink h = sender as Hyperlink;
            if (h != null && clickedHyperlinkInsideFlowDocument != null)
                clickedHyperlinkInsideFlowDocument((String)h.Tag);
        }
    }
}
