/*
 * The wizard's main window. Init creates the page factory, maps the content frame frmContent to it
 * and then runs the base initialisation. Window-state requests from the view model are handled
 * here, and only Close has an effect.
 */
using ObmeRia.MView.Helper;
using System.Windows;
using System.Windows.Controls;


namespace WizOM2b_ConnectionNS
{
    public partial class VWizOM2b_ConnectionMain : ObmeRia.View.BaseClasses.VMainBase
    {
        VPages _vPages = null;
        VNavigBottomFact _vNavigBottom = null;
        public VWizOM2b_ConnectionMain()
        {
            InitializeComponent();
        }
        #region ITable
        public override bool Init()
        {

            _vPages = new VPages();
            _vNavigBottom = new VNavigBottomFact();
            // The frame-to-factory entry is added before base.Init, so it is already registered
            // when the base initialisation runs.
            _framePageFactoryDict.Add(frmContent, _vPages);
            
            return base.Init();
        }




        #endregion ITable
        protected override void OnBaseChangeViewContent(object sender, ObmeRia.MView.ChangeContentEventArgs e)
        {
            base.OnBaseChangeViewContent(sender, e);

        }

        protected override void OnBaseChangeWindowState(object sender, ObmeRia.MView.CustomEventArgs<ObmeRia.View.Helper.WindowControlID> e)
        {
            // ErrorCode is set to 1 for every request, including Close, before the ID is examined.
            e.ErrorCode = 1;

            switch (e.ID)
            {

                case ObmeRia.View.Helper.WindowControlID.Close:
                    // The close is allowed first, and Close is called only when no close is
                    // already under way, so a request raised during closing does not start a
                    // second Close.
                    _allowWindowClose = true;
                    if (!_isWindowClosing)
                    {
                        this.Close();
                    }
                    break;
                // wird nicht ausgeführt
                case ObmeRia.View.Helper.WindowControlID.Minimize:
                case ObmeRia.View.Helper.WindowControlID.Restore:
                case ObmeRia.View.Helper.WindowControlID.Maximize:
                case ObmeRia.View.Helper.WindowControlID.Focus:
                case ObmeRia.View.Helper.WindowControlID.Move:
                case ObmeRia.View.Helper.WindowControlID.Activate:
                default:
                    break;
            }

        }
        #region IDT_ViewBaseBaseGen
        protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosingBase(sender, e);

            
        }



        public override void RestoreNormalBackground()
        {

        }

        public override void RestoreTransparentBackground()
        {

        }

        #endregion IDT_View

    }




}
