/*
 * Drives the top navigation page of the dialog manager, which holds a back button and a breadcrumb
 * of four slots. Each time the page becomes active it rewrites all of them: the back command
 * parameter, an enabled back button, a first slot with a fixed name, and three hidden slots. The
 * base activation step then decides the result. The view model is looked up anew on each access
 * rather than kept.
 */
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System.Windows;

namespace DlgManagerNS.NavigTop
{
    internal class VMLNavigTop : VMLPageBase, IVMLNavigTop
    {
        /// <summary>
        /// Looks the view model up on each read, so OnSetActive calls GetVM once per use.
        /// </summary>
        public VMNavigTop vm
        {
            get
            {
                return base.GetVM<VMNavigTop>();
            }
        }

   

        #region IVMLScreenShotPageInterface

        public override void OnInitPage()
        {
            base.OnInitPage();

            base.PageCalledOnInitPage(this);
        }
        /// <summary>
        /// Without a view model the page refuses activation and the base step is not called.
        /// </summary>
        public override bool OnSetActive()
        {
            if (vm == null)
            {
                return false;
            }

            // parameterBack aktualisieren
            vm.ParameterBack.Value = new NavBreadCrumbParameterObj()
            {
                CMDParameter = new VMLPageMngCMDParameter()
                {
                    KillStack = false,
                    SourcePage = 1,
                    TargetPage = -5
                },
                IsEnabled = true
            };

            SetBackButtonEnable(true);

            // parameter1 aktualisieren (g1) die für NavBreadCrumb Kontrolle
            vm.Parameter1.Value = new NavBreadCrumbParameterObj()
            {
                PageName = "DlgManager",
                IsEnabled = false,
                VisibilityProp = Visibility.Visible
            };

            // (g2)
            vm.Parameter2.Value = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed
            };

            // (g3)
            vm.Parameter3.Value = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed
            };
            
            // (g4)
            vm.Parameter4.Value = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed
            };
            
            // The base step's answer becomes the activation result, after the bar has already been
            // rewritten.
            return base.PageCalledOnSetActive(this);
        }
        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }
        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }
        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }
        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }
        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        #endregion

        #region IVMLNavigTOPInterface

        /// <summary>
        /// Setzt den Backbutton auf enabled oder disabled
        /// </summary>
        /// <param name="enable">true : der Button ist aktiviert, false: der Button ist nicht aktiviert</param>
        public void SetBackButtonEnable(bool enable)
        {
            // Fetches the view model itself and does nothing when it is missing.
            VMNavigTop _vm = base.GetVM<VMNavigTop>();

            if (_vm != null)
            {
                _vm.BackButtonIsEnabled.Value = enable;
            }
        }

        /// <summary>
        /// prüft, ob ViewModel und Stack der VPageBackStackInfo vorhanden sind
        /// </summary>
        /// <param name="_vpgeBSInfoStack">Stack des/der VPageBackStackInfo</param>
        /// <returns>
        /// true : s alle OK
        /// false : nicht OK, Abbruch od Fehler
        /// </returns>
        public bool SetStack(VPageBackStackInfoStack _vpgeBSInfoStack, VMLPageBase actPage)
        {
            // The result only says whether both the view model and the stack exist. For example, a
            // null stack gives false even when a view model is present.
            bool bRet = false;

            if ((vm != null) && (_vpgeBSInfoStack != null))
            {
                bRet = true;
            }

            return (bRet);
        }
        #endregion
    }
}
