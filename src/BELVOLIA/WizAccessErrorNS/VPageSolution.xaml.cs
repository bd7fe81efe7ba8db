/*
 * Code-behind for a WPF solution page that keeps its view model in a field so event handlers can
 * forward to it. A hyperlink click passes the link's Tag string to the model. An image asks the
 * model, by its Tag, which ImagesEnum to show and loads it through ImageLoaderExt. A key filter on
 * the document viewer lets only a few keys through.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using WizAccessErrorNS.PageSolution;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS
{
    public partial class VPageSolution : Page
    {
        /// <summary>
        /// Set once in the constructor and read by every handler below.
        /// </summary>
        VMPageSolution _vm;
        public VPageSolution(VMPageBase vmBase)
        {
            VMPageSolution vm = vmBase as VMPageSolution;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            _vm = vm;
            WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            this.CommandBindings.Add(vm.BindingCMDTest);
        }

        private void SolutionDetailsBtn_Clicked(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            if (hyperlink != null)
            {
                // A non-string Tag becomes null, and the model receives that null.
                _vm.SolutionDetailsBtnClicked(hyperlink.Tag as string);
            }
        }

        private void SolutionDetailsImage_Loaded(object sender, RoutedEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                ImagesEnum? imagesEnum = _vm.SolutionDetailsImageLoaded(image.Tag as string);
                // A null result leaves the image's existing Source unchanged.
                if (imagesEnum != null)
                {
                    ImageLoaderExt imageLoader = new ImageLoaderExt();
                    imageLoader.Image = imagesEnum;
                    // ProvideValue is called outside XAML with no service provider, only to obtain
                    // the image source.
                    image.Source = imageLoader.ProvideValue(null) as ImageSource;
                }
            }
        }

        private void FlowDocumentScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e == null)
                return;

            // Enter, Space, Tab and either Shift key pass on. Any other key is marked handled in
            // the preview phase, so the viewer does not process it.
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Tab || e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
            {
                e.Handled = false;
                return;
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
