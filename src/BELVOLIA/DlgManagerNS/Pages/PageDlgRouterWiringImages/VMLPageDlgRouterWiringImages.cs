/*
 * Drives the router wiring image page. On activation it picks a packed PNG matching the
 * WiringImage value in the dialog parameter and loads it into the view model's RouterWiringImage.
 * The page's commands either save that bitmap as a PNG file chosen by the user or close the wizard
 * through the page manager _PM. Each lifecycle hook passes the page itself to the matching
 * PageCalledOn* method and returns its answer. The internal command methods are reached from the
 * view model's command handlers.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

using MWindowsFormsHlp;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace DlgManagerNS.Pages.PageDlgRouterWiringImages
{
    public class VMLPageDlgRouterWiringImages : VMLPageBase
    {
        #region internal Helper
        /// <summary>
        /// Both are looked up through the base class on every access; neither is cached here.
        /// </summary>
        public DlgRouterWiringImagesParameter param { get { return GetParam<DlgRouterWiringImagesParameter>(); } }
        public VMPageDlgRouterWiringImages vm { get { return GetVM<VMPageDlgRouterWiringImages>(); } }
        #endregion

        #region alle Events, Life cycle events in correct order
        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Runs on every activation, so the image is reloaded from the current parameter each time.
        /// The bitmap is assigned before PageCalledOnSetActive decides the result.
        /// </summary>
        public override bool OnSetActive()
        {
            WiringImage wiringImage = param.WiringImage;

            string path = null;

            switch (wiringImage)
            {
                // Pack URIs load the PNGs embedded in the ObmeRia assembly.
                case WiringImage.IP: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringIP.png"; break;
                case WiringImage.Standard: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringStandard.png"; break;
                case WiringImage.Universal: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringUniversal.png"; break;
                case WiringImage.IPWLAN: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringIPWLAN.png"; break;
                case WiringImage.StandardWLAN: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringStandardWLAN.png"; break;
                case WiringImage.UniversalWLAN: path = "pack://application:,,,/ObmeRia;Component/View/Resources/Images/RouterWiringUniversalWLAN.png"; break;
            }

            // The bitmap placed in RouterWiringImage is what the save command later encodes.
            BitmapImage bitmapImage = new BitmapImage(new Uri(path));
            vm.RouterWiringImage.Value = bitmapImage;

            return PageCalledOnSetActive(this);
        }



        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }

        /// <summary>
        /// A null value, or one that is not a BitmapImage, reaches SaveImageToFile as null, and the
        /// command then does nothing.
        /// </summary>
        internal void CCTSavePicture_Executed()
        {
            SaveImageToFile(vm.RouterWiringImage.Value as BitmapImage);
        }

        /// <summary>
        /// Continue and Close both end the wizard with cleanup; they differ only in the close state
        /// reported, Finish or Cancel.
        /// </summary>
        internal void CCTContinue_Executed()
        {
            _PM.CloseWizWithCleanup(WizCloseState.Finish);
        }

        internal void CCTClose_Executed()
        {
            _PM.CloseWizWithCleanup(WizCloseState.Cancel);
        }
        #endregion

        #region Internals

        /// <summary>
        /// Shows a save dialog with a PNG filter; returns the path filled in through the ref
        /// argument when Show returns true, otherwise null.
        /// </summary>
        string GetFilePath()
        {
            string filePath = null;

            if (SaveFileDialog.Show("Online Manager Verkabelungshilfe speichern", null, ref filePath, "Bild (*.png) |*.png"))
                return filePath;

            return null;
        }

        void ShowSaveImageErrorMessage(Window owner)
        {
            MessageBox.Show(owner, "Online Manager",
                "Das Speichern der Verkabelungshilfe-Grafik ist fehlgeschlagen.", 
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Returns false when there is no image, no path was chosen, or opening or writing the file
        /// throws; the exception is swallowed. FileMode.Create replaces an existing file of that
        /// name. The encoder gets one frame built from the bitmap, so the file holds a single PNG
        /// image.
        /// </summary>
        bool SaveImageToFile(BitmapImage bmi)
        {
            if (bmi == null) return false;

            string filePath = GetFilePath();

            if (filePath == null) return false;

            PngBitmapEncoder pbe = new PngBitmapEncoder();
            pbe.Frames.Add(BitmapFrame.Create(bmi));

            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    pbe.Save(fs);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #endregion Internals
    }
}
