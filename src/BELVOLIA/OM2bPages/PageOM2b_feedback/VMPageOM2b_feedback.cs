/*
 * Supplies the feedback page's content: a background brush, headline and body texts, a QR code
 * image, a link text and a button label, plus one send-mail command. The constructor fills all of
 * these once. The view binds to the texts, takes the brush for its border and adds the command
 * binding, whose handler calls vml.
 */
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;


namespace BELVOLIA.OM2bPages.PageOM2b_feedback
{
    class VMPageOM2b_feedback : ObmeRia.MView.BaseClasses.VMPageBase
    {

        #region ViewModel Command Plumbing
        
        public static readonly RoutedCommand CMDBtn_Send_Mail = new RoutedCommand(A.R.B(91565), typeof(VMPageOM2b_feedback));

        public CommandBinding BindingCMDBtn_Send_Mail
        {
            get;
            private set;
        }

        /// <summary>
        /// Ignores the event arguments and calls vml.CMD_Send_Mail; vml is fetched through GetVML
        /// on each access.
        /// </summary>
        private void BindingCMDBtn_Send_Mail_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.CMD_Send_Mail();
        }


        #endregion

        internal System.Windows.Media.ImageBrush pageBackgroundBrush;


        public VMLPageOM2b_feedback vml
        {
            get { return GetVML<VMLPageOM2b_feedback>(); }
        }

        
        public MViewType<string> text_Headline { get; set; }

        public MViewType<string> text_Subheadline { get; set; }      

        public MViewType<string> text_Copytext_left { get; set; }

        public MViewType<ImageSource> Image_Src_right { get; set; }

        public MViewType<string> text_Copytext_right { get; set; }

        public MViewType<string> text_URL_right { get; set; }

        public MViewType<string> text_ButtonLable { get; set; }

       

        public VMPageOM2b_feedback()
        {   

            pageBackgroundBrush = new ImageBrush();
            BitmapImage img = new BitmapImage();
            // UriSource has to be set between BeginInit and EndInit; once EndInit has run, the
            // BitmapImage rejects further changes to its source.
            img.BeginInit();
            img.UriSource = new Uri(A.R.B(89006));
            img.EndInit();
            pageBackgroundBrush.ImageSource = img;
           
 
            this.text_Headline = new MViewType<string>(A.R.B(90838));
            this.text_Subheadline = new MViewType<string>(A.R.B(90895));
            // Two parts joined with a blank line between them and a trailing line break: part one,
            // two newlines, part two, one newline.
            this.text_Copytext_left = new MViewType<string>(A.R.B(90950) + Environment.NewLine + Environment.NewLine + A.R.B(91216) + Environment.NewLine);
            this.Image_Src_right = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Email_QR_Code));
            this.text_Copytext_right = new MViewType<string>(A.R.B(91341));
            this.text_URL_right = new MViewType<string>(A.R.B(91487));
            this.text_ButtonLable = new MViewType<string>(A.R.B(91538));
                 
            #region Commanding
            this.BindingCMDBtn_Send_Mail = new CommandBinding(CMDBtn_Send_Mail, BindingCMDBtn_Send_Mail_Executed);
           
            #endregion
        }

        public MViewType<string> HotSpotSwitchTag { get; set; }
        

    }    

}
