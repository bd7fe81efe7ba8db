/*
 * Code-behind for the loading page. The constructor runs InitializeComponent first so that
 * pProgressBar exists. Only if the passed view model is the loading page's type does it bind the
 * data context, register the abort command and hand the progress bar to the view model. On Loaded
 * it notifies the view model, which may start the progress timer, and starts the rotating image
 * animation.
 */
using Fendavel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.View.Helper;
using System.Windows.Media.Animation;

namespace BELVOLIA.OM2bPages.PageOM2b_Loading
{
    public partial class VPageOM2b_Loading : System.Windows.Controls.Page
    {

        private VMPageOM2b_Loading _vm;
        private Storyboard _storyboard;

        public VPageOM2b_Loading(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            InitializeComponent();
            // With any other view model type _vm stays null and nothing is wired, so the Loaded
            // handler never runs with a null _vm.
            _vm = vmBase as VMPageOM2b_Loading;

            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;
                this.CommandBindings.Add(_vm.BindingCMDAbort);
                _vm.pProgressBar = pProgressBar;

                this.Loaded += VPageOM2b_Loading_Loaded;
            }


        }

        private void VPageOM2b_Loading_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.PageLoaded();
            BeginAnimation();
        }

        public void BeginAnimation()
        {
            if (RotateImage != null)
            {
                // The image source is set before the attached animation flag is turned on;
                // StopAnimation reverses both.
                RotateImage.Source = ObmeRia.View.Helper.ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.TP_loading);
                RotateImage.SetValue(ObmeRia.View.AttachedProperties.AnimationHelper.IsAnimationActive, true);
            }
        }

        public void StopAnimation()
        {
            if (RotateImage != null)
            {
                RotateImage.Source = null;
                RotateImage.SetValue(ObmeRia.View.AttachedProperties.AnimationHelper.IsAnimationActive, false);
            }
        }
    }
}
