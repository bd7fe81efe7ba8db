/*
 * Serves as the view model of the wizard page where a new connection type is picked from a list. A
 * selected item is written through SelectedConnectionNew, whose setter maps the item's type onto
 * the shared WizConnectionParameter (param) and sets wizard button flags through the page manager
 * on the logic object (vml). The constructor binds two routed commands: one asks vml to analyse
 * again, the other records a manual-setup request in param and asks the page manager to navigate
 * directly. A double click on an item acts like Next.
 */
using System;
using System.ComponentModel;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MCommon;
using ObmeRia.MView.Helper;
using WizConnectionNS.Shared.MView;
using ObmeRia.MView.DatabindingHelper;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;


namespace WizConnectionNS.Pages.PageConnNew
{
	/// <summary>
	/// The generic base supplies vml, the page logic object, and param, the wizard parameter this
	/// page writes its choice into.
	/// </summary>
	public class VMPageConnNew :
		VMPageBaseEx<VMLPageConnNew, WizConnectionParameter>
	{
        /// <summary>
        /// Write-only property for the selected list item. A null value disables Next, and a
        /// non-null value is translated into param.pageConnNewCMDType, which then sets the button
        /// flags. If the wrapped item is null, its type is Undef, or param is null, the setter
        /// changes nothing, so param and the buttons keep their previous state.
        /// </summary>
        public MViewType<VMDConnectionNew> SelectedConnectionNew
        {
            set
            {
                if (value == null)
                {
                    vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledNext);

                }
                else
                {
                    MViewType<VMDConnectionNew> newVal = value;
                    if ((null != newVal) && (null != newVal.Value) && (VMConnectionNewType.Undef != newVal.Value.Type) && (null != param))
                    {
                        // Each list type maps to one command type.
                        switch (newVal.Value.Type)
                        {
                            case VMConnectionNewType.Undef:
                                param.pageConnNewCMDType = PageConnNewCMDType.undefined;
                                break;
                            case VMConnectionNewType.WLAN:
                                param.pageConnNewCMDType = PageConnNewCMDType.WLAN;
                                break;
                            case VMConnectionNewType.TMhs:
                                param.pageConnNewCMDType = PageConnNewCMDType.TalvoZoHS;
                                break;
                            case VMConnectionNewType.ISDNModem:
                                param.pageConnNewCMDType = PageConnNewCMDType.ISDNModem;
                                break;
                            case VMConnectionNewType.Router:
                                param.pageConnNewCMDType = PageConnNewCMDType.Router;
                                break;
                            case VMConnectionNewType.LANDSL:
                                param.pageConnNewCMDType = PageConnNewCMDType.LANDSL;
                                break;
                            case VMConnectionNewType.UnconfSPRouter:
                                param.pageConnNewCMDType = PageConnNewCMDType.AAKReadyRouter;
                                break;
                            // Only UnknownDefaultGW and WLansWithWPS copy more item data into
                            // param. For example, picking a WPS item stores its network count and
                            // device parameter beside WWLANWithWPS. The other cases do not clear
                            // values stored by an earlier selection.
                            case VMConnectionNewType.UnknownDefaultGW:
                                param.pageConnNewCMDType = PageConnNewCMDType.UnknownDefaultGW;
                                param.pageConnNewUnknownDefaultGW = newVal.Value.UnkownDefaultGWIP;
                                break;
                            case VMConnectionNewType.WLansWithWPS:
                                param.pageConnNewCMDType = PageConnNewCMDType.WWLANWithWPS;
                                param.pageConnNewWLANWPSCount = newVal.Value.WlansWithWPSCount;
                                param.pageConnNewWLANWPSDeviceParameter = newVal.Value.WlanWithWPS;
                                break;
                            default:
                                param.pageConnNewCMDType = PageConnNewCMDType.undefined;
                                break;
                        }
                        // Items of type Undef are filtered out above, so undefined only comes from
                        // the default branch. Any mapped type sets the flag that disables Finish
                        // instead of Next.
                        if (param.pageConnNewCMDType == PageConnNewCMDType.undefined)
                        {
                            vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledNext);
                        }
                        else
                        {
                            vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledFinish);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Items shown in the list; the constructor fills it only at design time.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDConnectionNew>> ConnectionNew
            {
                get;
                set;
            }
        public VMPageConnNew()
            : base()
        {
            this.ConnectionNew = new ObmeRia.MView.CustomObservableCollection<ObmeRia.MView.DatabindingHelper.MViewType<VMDConnectionNew>>();

            // Assigned through the setter. The value is non-null, so the Next-disable branch is
            // skipped, and the mapping runs only if the new item's type is not Undef and param is
            // already available.
            this.SelectedConnectionNew = new MViewType<VMDConnectionNew>(new VMDConnectionNew());
            // Sample entries so the designer shows a filled list; at run time the collection
            // starts empty.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Kabelgebundene DSL Verbindung einrichten", Description ="DSL-Router (LAN)", Type = VMConnectionNewType.Router }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Kabelgebundene DSL Verbindung einrichten", Description = "DSL-Modem", Type = VMConnectionNewType.LANDSL }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Verbindung über Funknetz (WLAN) einrichten", Description = "Alle öffentlichen oder privaten Funknetze außer HotSpots der Brirenix", Type = VMConnectionNewType.WLAN }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Unkonfigurierter SpeedPort Router", Description = "Automatische Konfiguration möglich", Type = VMConnectionNewType.UnconfSPRouter }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Unbekannter Router", Description = "Router oder Gerät mit IP-Adresse 192.168.2.1", Type = VMConnectionNewType.UnknownDefaultGW }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Verbindung über HotSpot der Brirenix einrichten", Description = "",
                    Type = VMConnectionNewType.TMhs
                }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "Verbindung über ISDN oder Analog-Modem einrichten", Description = "", Type = VMConnectionNewType.ISDNModem }));
                ConnectionNew.Add(new MViewType<VMDConnectionNew>(new VMDConnectionNew() { Name = "TBD WPS TBD", Description = "", Type = VMConnectionNewType.WLansWithWPS }));
            }

            // Created once per instance; each handler forwards to the logic object.
            this.BindingCMDAnalyzeAgain = new CommandBinding(CMDAnalyzeAgain, HandleExecutedAnalyzeAgain);
            this.BindingCMDOtherConnManual = new CommandBinding(CMDOtherConnManual, HandleExecutedOtherConnManual);
        }

        public static readonly RoutedCommand CMDAnalyzeAgain = new RoutedCommand("AnalyzeAgain", typeof(VMPageConnNew));
        public CommandBinding BindingCMDAnalyzeAgain { get; set; }
        /// <summary>
        /// Does nothing while vml is unset.
        /// </summary>
        public void HandleExecutedAnalyzeAgain(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDPCAnalyseAgain();
            }
        }

        public static readonly RoutedCommand CMDOtherConnManual = new RoutedCommand("OtherConnManual", typeof(VMPageConnNew));
        public CommandBinding BindingCMDOtherConnManual { get; set; }
        /// <summary>
        /// Requires both vml and its page manager. The command type is stored first, so it is
        /// already in param when the page manager performs the direct navigation from vml.
        /// </summary>
        public void HandleExecutedOtherConnManual(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null && vml._PM != null)
            {
                param.pageConnNewCMDType = PageConnNewCMDType.AskConnNewManual;
                vml._PM.OnRealizePageCMDDirectNavig(vml);
            }
        }

        /// <summary>
        /// Treats a double click as the Next action of the logic object; unlike the command
        /// handlers, it does not check vml for null.
        /// </summary>
        internal void SelectedElementDoubleClicked()
        {
            vml.OnNext();
        }

    }

}
