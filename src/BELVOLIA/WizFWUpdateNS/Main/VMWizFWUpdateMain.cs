/*
 * The wizard window's main view-model, adding no members to VMMainBase; the starter links it
 * between the view and the logic object.
 */
using System.Windows;
using ObmeRia.MView.Helper;
using ObmeRia.View;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.Model;
using System.Security.Principal;
using System.Windows.Controls;
using WizFWUpdateNS.Shared.View.Helper;
using System.Timers;

namespace WizFWUpdateNS.Main
{
    public class VMWizFWUpdateMain : VMMainBase
    {
        public VMWizFWUpdateMain()
        {
        }
    }
}
