/*
 * Holds the bindable state for a connection display made of three lines, each built from image
 * cells and text cells whose values and visibilities sit in MViewType wrappers. A caller describes
 * one line with a LineContainerImagesStrings and passes it to SetSingleLineImagesStrings with an
 * index. That method copies each string across and turns each image enum into a DrawingImage
 * through ImageLoaderExt. It sets each cell's visibility from whether its input is present. Every
 * container creates all its cells in its constructor, so the copy step and any bindings always
 * find a cell object to write to or read from.
 */
using ObmeRia.MView.DatabindingHelper;

using System.Windows.Media;
using ObmeRia.View.Helper;
using System.Windows;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Besides the three lines, it keeps clickability and per-line disconnect overlay flags.
    /// Clickability starts true and the overlays start false.
    /// </summary>
    public class VMConnectionCtrl
    {
        public SingleLineContainer[] Lines { get; set; }
        public MViewType<bool> IsClickable { get; set; }
        public MViewType<bool> IsLine2NetworkDeviceClickable { get; set; }

        public MViewType<bool> IsLine0DisconnectOverlayEnabled { get; set; }
        public MViewType<bool> IsLine1DisconnectOverlayEnabled { get; set; }
        public MViewType<bool> IsLine2DisconnectOverlayEnabled { get; set; }

        public VMConnectionCtrl()
        {
            // The array holds exactly three entries, which matches the 0 to 2 index range that
            // SetSingleLineImagesStrings accepts.
            Lines = new SingleLineContainer[3];

            // Every slot is filled here, so later writes to Lines[index] members need no null
            // checks.
            for (int i = 0; i < 3; i++)
            {
                Lines[i] = new SingleLineContainer();
            }

            IsClickable = new MViewType<bool>(true);
            IsLine2NetworkDeviceClickable = new MViewType<bool>(true);
            IsLine0DisconnectOverlayEnabled = new MViewType<bool>(false);
            IsLine1DisconnectOverlayEnabled = new MViewType<bool>(false);
            IsLine2DisconnectOverlayEnabled = new MViewType<bool>(false);
        }

        /// <summary>
        /// Overwrites every cell of one line from li. If Lines is null or the index is outside 0 to
        /// 2, for example 3, nothing is changed and the method still returns true.
        /// </summary>
        public bool SetSingleLineImagesStrings(LineContainerImagesStrings li, int index)
        {
            if (this.Lines != null && ((index >= 0) && index <= 2))
            {
                // Each text is paired with a visibility: null or an empty string gives Collapsed.
                // An empty TextFront therefore hides the cell while its Text holds the empty
                // value.
                Lines[index].TextFront.Text.Value = li.TextFront;
                this.Lines[index].TextFront.IsVisible.Value = this.GetStringElementVisiblity(li.TextFront);
                Lines[index].TextBack.Text.Value = li.TextBack;
                this.Lines[index].TextBack.IsVisible.Value = this.GetStringElementVisiblity(li.TextBack);
                Lines[index].TextMiddle.Text.Value = li.TextMiddle;
                this.Lines[index].TextMiddle.IsVisible.Value = this.GetStringElementVisiblity(li.TextMiddle);
                Lines[index].TextConnectionTypeAndDuration.Text.Value = li.TextConnectionTypeAndDuration;
                this.Lines[index].TextConnectionTypeAndDuration.IsVisible.Value = this.GetStringElementVisiblity(li.TextConnectionTypeAndDuration);
                Lines[index].TextConnTypeBackUpper.Text.Value = li.TextConnTypeBackUpper;
                this.Lines[index].TextConnTypeBackUpper.IsVisible.Value = this.GetStringElementVisiblity(li.TextConnTypeBackUpper);
                Lines[index].TextConnTypeBackLower.Text.Value = li.TextConnTypeBackLower;
                this.Lines[index].TextConnTypeBackLower.IsVisible.Value = this.GetStringElementVisiblity(li.TextConnTypeBackLower);

                // A single loader is reused for all images, so each Image assignment must stay
                // directly before its own ProvideValue call. Otherwise a cell would receive the
                // previous image. The cast to DrawingImage throws InvalidCastException if
                // ProvideValue returns a non-null object of another type.
                var loader = new ObmeRia.View.Helper.ImageLoaderExt();
                loader.Image = li.ImageFront;
                Lines[index].ImageFront.Image.Value = (DrawingImage)loader.ProvideValue(null);
                // Visibility follows the nullable enum, not the loaded result: a null ImageFront
                // gives Collapsed whatever ProvideValue returned.
                this.Lines[index].ImageFront.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.ImageFront);
                loader.Image = li.ImageBack;
                Lines[index].ImageBack.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].ImageBack.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.ImageBack);
                loader.Image = li.ConnectionType;
                Lines[index].ConnectionType.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].ConnectionType.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.ConnectionType);
                loader.Image = li.LineBackStateOverlayX;
                Lines[index].LineBackStateOverlayX.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].LineBackStateOverlayX.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.LineBackStateOverlayX);
                // The clickable flag is copied as given, independent of whether the overlay image
                // is visible.
                Lines[index].LineBackStateOverlayXClickable.Value = li.LineBackStateOverlayXClickable;
                loader.Image = li.LineBack;
                Lines[index].LineBack.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].LineBack.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.LineBack);
                loader.Image = li.LineFront;
                Lines[index].LineFront.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].LineFront.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.LineFront);
                loader.Image = li.LineMiddle;
                Lines[index].LineMiddle.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].LineMiddle.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.LineMiddle);
                
                // network device icon
                loader.Image = li.NetworkDevice;
                Lines[index].NetworkDevice.Image.Value = (DrawingImage)loader.ProvideValue(null);
                this.Lines[index].NetworkDevice.IsVisible.Value = this.GetDrawingImageElementVisiblity(li.NetworkDevice);
                
                // Layout settings are applied only when a device image is given. With a null
                // NetworkDevice, the alignment and stretch values keep what an earlier call set,
                // or the constructor defaults Stretch, Stretch and Fill.
                if(li.NetworkDevice != null) {
                switch(li.NetworkDeviceAlignment)
                {
                    // Nothing and StretchAllDirections produce the same settings, which equal the
                    // ImageCellContainerEx defaults.
                    case ImageAlignment.Nothing:
                        Lines[index].NetworkDevice.HoriAlignment.Value = System.Windows.HorizontalAlignment.Stretch;
                        Lines[index].NetworkDevice.VertiAlignment.Value = System.Windows.VerticalAlignment.Stretch;
                        Lines[index].NetworkDevice.StretchProp.Value = System.Windows.Media.Stretch.Fill;
                        break;
                    // With Stretch.None the image keeps its natural size and is centred in its
                    // cell.
                    case ImageAlignment.CenterNoStretch:
                        Lines[index].NetworkDevice.HoriAlignment.Value = System.Windows.HorizontalAlignment.Center;
                        Lines[index].NetworkDevice.VertiAlignment.Value = System.Windows.VerticalAlignment.Center;
                        Lines[index].NetworkDevice.StretchProp.Value = System.Windows.Media.Stretch.None;
                        break;
                    // This case and the next differ only in vertical alignment, pinning the
                    // unstretched image to the top or bottom left. Any alignment value not listed
                    // in this switch leaves all three properties unchanged.
                    case ImageAlignment.TopLeftNoStretch:
                        Lines[index].NetworkDevice.HoriAlignment.Value = System.Windows.HorizontalAlignment.Left;
                        Lines[index].NetworkDevice.StretchProp.Value = System.Windows.Media.Stretch.None;
                        Lines[index].NetworkDevice.VertiAlignment.Value = System.Windows.VerticalAlignment.Top;
                        break;
                    case ImageAlignment.BottomLeftNoStretch:
                        Lines[index].NetworkDevice.HoriAlignment.Value = System.Windows.HorizontalAlignment.Left;
                        Lines[index].NetworkDevice.StretchProp.Value = System.Windows.Media.Stretch.None;
                        Lines[index].NetworkDevice.VertiAlignment.Value = System.Windows.VerticalAlignment.Bottom;
                        break;
                    case ImageAlignment.StretchAllDirections:           
                        Lines[index].NetworkDevice.HoriAlignment.Value = System.Windows.HorizontalAlignment.Stretch;
                        Lines[index].NetworkDevice.VertiAlignment.Value = System.Windows.VerticalAlignment.Stretch;
                        Lines[index].NetworkDevice.StretchProp.Value = System.Windows.Media.Stretch.Fill;
                        break;
                }
                }
            }
            return true;
        }

        /// <summary>
        /// Any string with at least one character counts, including whitespace: " " gives Visible.
        /// </summary>
        Visibility GetStringElementVisiblity(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only HasValue is checked, so every enum member, whatever its value, makes the cell
        /// visible.
        /// </summary>
        Visibility GetDrawingImageElementVisiblity(ImagesEnum? img)
        {
            if(img.HasValue)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
    }

    #region helper
    /// <summary>
    /// Plain input record for one line, read once by SetSingleLineImagesStrings. A null image or an
    /// empty text hides the matching cell. NetworkDeviceAlignment is not nullable, so an unset
    /// instance carries the enum's zero value.
    /// </summary>
    public class LineContainerImagesStrings
    {
        public ImagesEnum? ImageFront { get; set; }
        public string TextFront { get; set; }
        public ImagesEnum? LineFront { get; set; }
        public ImagesEnum? ConnectionType { get; set; }
        public string TextConnectionTypeAndDuration { get; set; }
        public ImagesEnum? LineMiddle { get; set; }
        public ImagesEnum? NetworkDevice { get; set; }
        public ImageAlignment NetworkDeviceAlignment { get; set; }
        public string TextMiddle { get; set; }
        public ImagesEnum? LineBack { get; set; }
        public ImagesEnum? LineBackStateOverlayX { get; set; }
        public bool LineBackStateOverlayXClickable { get; set; }
        public ImagesEnum? ImageBack { get; set; }
        public string TextConnTypeBackUpper {get; set; }
        public string TextConnTypeBackLower { get; set; }
        public string TextBack { get; set; }
    }

    /// <summary>
    /// A new cell has no image and is collapsed, so it stays hidden until a caller fills it.
    /// </summary>
    public class ImageCellContainer
    {
        public MViewType<DrawingImage> Image { get; set; }
        public MViewType<Visibility> IsVisible { get; set; }

        public ImageCellContainer()
        {
            Image = new MViewType<DrawingImage>(null);
            IsVisible = new MViewType<Visibility>(Visibility.Collapsed);
        }
    }

    /// <summary>
    /// Adds layout settings that SetSingleLineImagesStrings changes only for the network device
    /// cell. The defaults match the Nothing and StretchAllDirections cases.
    /// </summary>
    public class ImageCellContainerEx : ImageCellContainer
    {
        public MViewType<HorizontalAlignment> HoriAlignment { get; set; }
        public MViewType<VerticalAlignment> VertiAlignment { get; set; }
        public MViewType<Stretch> StretchProp { get; set; }

        public ImageCellContainerEx():base()
        {
            HoriAlignment = new MViewType<HorizontalAlignment>(HorizontalAlignment.Stretch);
            VertiAlignment = new MViewType<VerticalAlignment>(VerticalAlignment.Stretch);
            StretchProp = new MViewType<Stretch>(Stretch.Fill);
        }
    }

    /// <summary>
    /// A new text cell starts collapsed, so an unwritten line shows no text.
    /// </summary>
    public class TextCellContainer
    {
        public MViewType<string> Text { get; set; }
        public MViewType<Visibility> IsVisible{ get; set; }
            
        public TextCellContainer()
        {
            Text = new MViewType<string>("");
            IsVisible = new MViewType<Visibility>(Visibility.Collapsed);
        }
    }

    /// <summary>
    /// Every cell is created eagerly, so bindings to any member path of a line resolve before the
    /// first SetSingleLineImagesStrings call. NetworkDevice is the only extended cell, because it
    /// is the only one whose alignment is set from the input.
    /// </summary>
    public class SingleLineContainer
    {
        public ImageCellContainer ImageFront { get; set; }
        public ImageCellContainer ImageBack { get; set; }
        public ImageCellContainer LineFront { get; set; }
        public ImageCellContainer LineMiddle { get; set; }
        public ImageCellContainer LineBack { get; set; }
        public ImageCellContainer ConnectionType { get; set; }
        public ImageCellContainerEx NetworkDevice { get; set; }
        public ImageCellContainer LineBackStateOverlayX { get; set; }
        /// <summary>
        /// Starts false and is replaced on each SetSingleLineImagesStrings call for this line.
        /// </summary>
        public MViewType<bool> LineBackStateOverlayXClickable { get; set; }

        public TextCellContainer TextFront { get; set; }
        public TextCellContainer TextMiddle { get; set; }
        public TextCellContainer TextBack { get; set; }
        public TextCellContainer TextConnectionTypeAndDuration { get; set; }
        public TextCellContainer TextConnTypeBackUpper { get; set; }
        public TextCellContainer TextConnTypeBackLower { get; set; }

        public SingleLineContainer()
        {
            ImageFront = new ImageCellContainer();
            ImageBack = new ImageCellContainer();
            LineFront = new ImageCellContainer();
            LineMiddle = new ImageCellContainer();
            LineBack = new ImageCellContainer();
            ConnectionType = new ImageCellContainer();
            NetworkDevice = new ImageCellContainerEx();
            LineBackStateOverlayX = new ImageCellContainer();
            LineBackStateOverlayXClickable = new MViewType<bool>(false);
            TextFront = new TextCellContainer();
            TextMiddle = new TextCellContainer();
            TextBack = new TextCellContainer();
            TextConnectionTypeAndDuration = new TextCellContainer();
            TextConnTypeBackUpper = new TextCellContainer();
            TextConnTypeBackLower = new TextCellContainer();
        }
    }
    #endregion
}
