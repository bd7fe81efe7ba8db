/*
 * Exposes the router wiring image and three command targets to the page. Their Executed handlers
 * forward to the like-named internal methods of the page logic, which holds the behaviour. The
 * image starts null and is filled when the page becomes active.
 */
using System.Windows.Media.Imaging;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace DlgManagerNS.Pages.PageDlgRouterWiringImages
{
    public class VMPageDlgRouterWiringImages : VMPageBase
    {

        public VMLPageDlgRouterWiringImages vml { get { return GetVML<VMLPageDlgRouterWiringImages>(); } }
        public DlgRouterWiringImagesParameter param { get { return vml.GetParam<DlgRouterWiringImagesParameter>(); } }

        //CustomCommandTarget for close/cancel button
        public CustomCommandTarget CCTContinue { get; set; }
        public CustomCommandTarget CCTClose { get; set; }
        public CustomCommandTarget CCTSavePicture { get; set; }

        public MViewType<BitmapImage> RouterWiringImage { get; set; }

        public VMPageDlgRouterWiringImages()
        {
            CCTContinue = new CustomCommandTarget();
            CCTContinue.Executed += new CustomMenuItemEventHandler(CCTContinue_Executed);

            CCTClose = new CustomCommandTarget();
            CCTClose.Executed += new CustomMenuItemEventHandler(CCTClose_Executed);

            CCTSavePicture = new CustomCommandTarget();
            CCTSavePicture.Executed += new CustomMenuItemEventHandler(CCTSavePicture_Executed);

            // Stays null until the logic's OnSetActive assigns a bitmap, so saving before then
            // does nothing.
            RouterWiringImage = new MViewType<BitmapImage>(null);
        }

        void CCTSavePicture_Executed(object sender, object parameter)
        {
            vml.CCTSavePicture_Executed();
        }
       

        void CCTContinue_Executed(object sender, object parameter)
        {
            vml.CCTContinue_Executed();
        }
  
        void CCTClose_Executed(object sender, object parameter)
        {
            vml.CCTClose_Executed();
        }
    }
}
