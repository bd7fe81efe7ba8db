/*
 * View model of the main page, holding its title, the visibility of three card frames and four
 * image brushes. The brushes are created empty in the constructor and get their images only when
 * Init_VM_Resources runs. The view supplies the frame, grid and background references.
 * switchFrames hands control to the logic object from vml once those references are in place.
 */
using ObmeRia.MView.BaseClasses;
using System;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Media;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ObmeRia.View.Controls;
using System.Web;

namespace BELVOLIA.Pages.PageOM2b_main
{
    class VMPageOM2b_main : VMPageBase
    {

        #region Constructor

        /// <summary>
        /// All three frames start visible. The brushes exist from the start so that code holding
        /// them always has an object. Until Init_VM_Resources runs, their ImageSource stays empty.
        /// </summary>
        public VMPageOM2b_main()
        {
            pageTitel = new MViewType<string>(Resource.MAIN_PAGE_TITLE);

            Left_Frame_Visibility = new MViewType<Visibility>(Visibility.Visible);
            Middle_Frame_Visibility = new MViewType<Visibility>(Visibility.Visible);
            Right_Frame_Visibility = new MViewType<Visibility>(Visibility.Visible);
            imgBrushSpeedport_Online = new MViewType<ImageBrush>(new ImageBrush());
            imgBrushSpeedport_Offline = new MViewType<ImageBrush>(new ImageBrush());
            imgBrush_Default_Online = new MViewType<ImageBrush>(new ImageBrush());
            imgBrush_Default_Offline = new MViewType<ImageBrush>(new ImageBrush());
        }

        #endregion

        #region VML

        public VMLPageOM2b_main vml
        {
            get
            {
                // Resolved through the base class on every access; switchFrames depends on it.
                return base.GetVML<VMLPageOM2b_main>();
            }
        }

        #endregion

        #region public Propertys

        public MViewType<String> pageTitel { get; set; }
        /// <summary>
        /// The view assigns these controls, so they are null until its constructor has run.
        /// </summary>
        public Frame frameCardLeft { get; set; }
        public Frame frameCardMiddel { get; set; }
        public Border frameCardMiddelWrapper { get; set; }
        public Frame frameCardRight { get; set; }
        /// <summary>
        /// Filled by a name lookup in the root element's template, which returns null when no
        /// element of that name is found.
        /// </summary>
        public Grid cardGrid;

        public MViewType<Visibility> Left_Frame_Visibility { get; set; }
        public MViewType<Visibility> Middle_Frame_Visibility { get; set; }
        public MViewType<Visibility> Right_Frame_Visibility { get; set; }

        public DynamicBackGround PageBackground { get; internal set; }
        /// <summary>
        /// Init_VM_Resources only replaces the ImageSource of these brush instances and never the
        /// wrappers, so any reference already taken stays valid.
        /// </summary>
        public MViewType<ImageBrush> imgBrushSpeedport_Online;
        public MViewType<ImageBrush> imgBrushSpeedport_Offline;
        public MViewType<ImageBrush> imgBrush_Default_Online;
        public MViewType<ImageBrush> imgBrush_Default_Offline;

        #endregion

        #region public Methods

        /// <summary>
        /// Used on the first display of the page
        /// </summary>
        public void switchFrames()
        {
            // Hands off to the logic layer. The view calls this at the end of its Loaded handler,
            // after it has stored fresh frame and grid references.
            vml.Pageloaded();

        }

        public void Init_VM_Resources()
        {

            // The URI is set between BeginInit and EndInit; EndInit then starts loading the bitmap
            // from it.
            BitmapImage logo_Speedport = new BitmapImage();
            logo_Speedport.BeginInit();
            // Pack URIs relative to the BELVOLIA assembly; the images must be compiled in as
            // resources at these paths or decoding fails.
            logo_Speedport.UriSource = new Uri("/BELVOLIA;component/Resources/img/Online/Speedport.jpg", UriKind.Relative);
            logo_Speedport.EndInit();
            // Writing into the existing brush rather than replacing it means holders of this brush
            // see the new image.
            this.imgBrushSpeedport_Online.Value.ImageSource = logo_Speedport;

            BitmapImage logo_Speedport_Offline = new BitmapImage();
            logo_Speedport_Offline.BeginInit();
            logo_Speedport_Offline.UriSource = new Uri("/BELVOLIA;component/Resources/img/Offline_v2/Speedport.jpg", UriKind.Relative);
            logo_Speedport_Offline.EndInit();
            this.imgBrushSpeedport_Offline.Value.ImageSource = logo_Speedport_Offline;

            BitmapImage logo_Default_Offline = new BitmapImage();
            logo_Default_Offline.BeginInit();
            logo_Default_Offline.UriSource = new Uri("/BELVOLIA;component/Resources/img/default/default_offline_v3.jpg", UriKind.Relative);
            logo_Default_Offline.EndInit();
            this.imgBrush_Default_Offline.Value.ImageSource = logo_Default_Offline;

            BitmapImage logo_Default_Online = new BitmapImage();
            logo_Default_Online.BeginInit();
            logo_Default_Online.UriSource = new Uri("/BELVOLIA;component/Resources/img/default/default_online_v3.jpg", UriKind.Relative);
            logo_Default_Online.EndInit();
            this.imgBrush_Default_Online.Value.ImageSource = logo_Default_Online;
        }
        public void Free_VM_Resources()
        {
        }
        #endregion
    }
}
