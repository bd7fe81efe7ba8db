using System.Windows;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Attached property that names the image descriptor (style key) an Image is placed with.
    /// </summary>
    public static class ImageDescriptorPlacement
    {
        public static readonly DependencyProperty ImageAdgeDescriptorProperty =
            DependencyProperty.RegisterAttached("ImageAdgeDescriptor", typeof(string), typeof(ImageDescriptorPlacement),
                new FrameworkPropertyMetadata(null, OnImageAdgeDescriptorChanged));

        public static string GetImageAdgeDescriptor(DependencyObject obj)
        {
            return (string)obj.GetValue(ImageAdgeDescriptorProperty);
        }

        public static void SetImageAdgeDescriptor(DependencyObject obj, string value)
        {
            obj.SetValue(ImageAdgeDescriptorProperty, value);
        }

        /// <summary>
        /// Applies the style of that key, found in the element's resources, to the element.
        /// </summary>
        private static void OnImageAdgeDescriptorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = d as FrameworkElement;
            string key = e.NewValue as string;
            if (fe == null || string.IsNullOrEmpty(key))
                return;
            Style style = fe.TryFindResource(key) as Style;
            if (style != null && (style.TargetType == null || style.TargetType.IsInstanceOfType(fe)))
                fe.Style = style;
        }
    }
}
