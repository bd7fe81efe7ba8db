/*
 * Feedback page view: when the supplied model is a VMPageOM2b_feedback it becomes the data
 * context, its send-mail binding is added and its brush becomes the main border's background;
 * otherwise nothing is wired.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVOLIA.OM2bPages.PageOM2b_feedback
{
    /// <summary>
    /// Interaktionslogik für VPageOM2b_feedback.xaml
    /// </summary>
    public partial class VPageOM2b_feedback : Page
    {

        VMPageOM2b_feedback _vm;

        public VPageOM2b_feedback(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {

            this._vm = vmBase as VMPageOM2b_feedback;

            this.InitializeComponent();

            if (this._vm != null)
            {
                this.rootElement.DataContext = this._vm;
                this.CommandBindings.Add(this._vm.BindingCMDBtn_Send_Mail);
                this.MainBorder.Background = this._vm.pageBackgroundBrush;    
            }
        }
    }
}
