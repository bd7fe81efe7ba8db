#region using
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView;
using WizOM2b_ConnectionNS.Shared.MView;
using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper.BaseClasses;
#endregion

namespace WizOM2b_ConnectionNS.Main
{
    /// <summary>
    /// Kapselt den vollständigen Wizard und die Interaktion mit der Außenwelt;
    /// die gesamte Programmlogik (ViewModelEbene) ist vor dem Zugriff abgeschottet.
    /// </summary>
    public class WizOM2b_Connection : MainStarterBase
    {
        /// <summary>
        /// Static, so it blocks a second wizard dialog across all instances while one is open.
        /// </summary>
        public static bool _DialogAlreadyActive = false;
        #region Variables
        private WizOM2b_ConnectionVMFactory _vmFactory;
        #endregion

        #region Construction / Destruction
        #endregion

        public WizOM2b_ConnectionParameter Parameter
        {
            get { return this._vmFactory.GetParameter() as WizOM2b_ConnectionParameter; }
        }




        // ========================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">
        /// Das dieser neuen App zugrunde liegende Eltern-Window
        /// </param>
        /// <param name="param">
        /// Parameterobject, das diesem <see cref="WizOM2b_Connection"/> 
        /// mitgegeben wird und auch als Result wieder zurückkommt;
        /// er enthält die jeweiligen Angaben und die Auswahlangaben des Users
        /// </param>
		public WizOM2b_Connection(Window owner, WizOM2b_ConnectionParameter param)
        {

            this._vmFactory = new WizOM2b_ConnectionVMFactory();
            this._vmFactory.SetParameter(param);


            VWizOM2b_ConnectionMain vMain = new VWizOM2b_ConnectionMain();
            // The factory, view and both model layers share one factory instance and are linked to
            // each other here, before any Init.
            this._vmFactory.CurrentWnd = vMain;

            VMWizOM2b_ConnectionMain vmMain = new VMWizOM2b_ConnectionMain();
            VMLWizOM2b_ConnectionMain vmlMain = new VMLWizOM2b_ConnectionMain();
            IVMFactory vmFactoryStretch = this._vmFactory;

            vMain.SetVMFactory(vmFactoryStretch);
            vmMain.SetVMFactory(vmFactoryStretch);
            vmlMain.SetVMFactory(vmFactoryStretch);
            
            vMain.SetVMMainBase(vmMain);
            vmMain.SetVMLMainBase(vmlMain);
            vmlMain.SetVMMainBase(vmMain);

            this._vMain = vMain;

            if (this.SetOwner(owner))
            {
                // Takes its width from an owner whose content is a Grid. The height is fixed at
                // 680.
                Grid privOwner = vMain.Owner.Content as Grid;
                if (privOwner != null)
                {
                    vMain.Width = privOwner.RenderSize.Width;
                    vMain.Height = 680;
                }
            }
		}
        /// <summary>
        /// Hilfmethode eines jeden <see cref="MainStarterBase"/>, initialisiert die App;
        /// schlägt die Initialisierung fehl, wird aufgeräumt
        /// </summary>
        /// <returns>
        /// Ergebnis der Initialisierung
        /// </returns>
        public override bool Init()
        {
            bool blresult = base.Init();                        //Buildins init

            if (!blresult)
            {
                Cleanup();
                return blresult;
            }

            return blresult;
        }

        // ------------------------------------------------------------------------
        /// <summary>
        /// Liefert den Ergebnis-Parameter
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        // ------------------------------------------------------------------------
        public bool GetResultParameter(out WizOM2b_ConnectionParameter result)
        {
            bool blresult = false;

            // The parameter passed in is the same object that comes back as the result. The result
            // is true whenever it is non-null.
            result = (WizOM2b_ConnectionParameter)this._vmFactory.GetParameter();

            if (result != null)
            {
                blresult = true;
            }

            return blresult;
        }

        // ------------------------------------------------------------------------
        /// <summary>
        /// Cleanup method
        /// </summary>
        // ------------------------------------------------------------------------
        public void Cleanup()
        {
            this._vmFactory.Cleanup();
            // Also cleans up the static factory shared by the pages.
            WizOM2b_ConnectionVMStatic.ViewModelFactory.Cleanup();

			if (this._vMain != null)
			{
				this._vMain.Owner = null;
			}
        }

        public override bool ShowDialog()
        {
            // A nested or repeated call returns false at once without showing anything.
            if (_DialogAlreadyActive == true)
                return false;
            _DialogAlreadyActive = true;
            var result = base.ShowDialog();
            // Not reset if base.ShowDialog throws, which would block later calls.
            _DialogAlreadyActive = false;
            return result;
        }
    } // class WizOM2b_Connection
} // namespace WizOM2b_Connection
