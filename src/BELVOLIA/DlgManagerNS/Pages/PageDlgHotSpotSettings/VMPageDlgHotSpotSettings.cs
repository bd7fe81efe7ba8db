/*
 * Holds the bindable state of the hot-spot settings page: the header and status text, the two
 * option checkboxes, the update button's text, enabled flag and visibility, and the country tree.
 * VMLPageDlgHotSpotSettings fills and reads these values. A routed command binding passes its
 * execution on to that class's OnCMDAutoUpdateCheck. UpdateBtnAutoUpdateCheckText switches the
 * button between its idle and running states.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using ObmeRia.MView.Helper;
using ObmeRia.Model;
using MCommon;
using static DlgManagerNS.Shared.MView.DlgManagerVMStatic;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgHotSpotSettings
{
public class VMPageDlgHotSpotSettings : VMPageBase
{
	public VMLPageDlgHotSpotSettings vml
	{
		get
		{
			return	GetVML<VMLPageDlgHotSpotSettings>();
		}
	}

	public	DlgHotSpotSettingsParameter param
	{
		get
		{
			// The parameter is reached through the VML object rather than stored here.
			return vml.GetParam<DlgHotSpotSettingsParameter>();
		}
	}

    // ================================================
    // Properties

    public MViewType<string> Header { get; set; }
    public MViewType<string> AutoUpdateCheckStatusText { get; set; }

    public MViewType<bool> AutoUpdate { get; set; }
    public MViewType<bool> WantRoamingpartners { get; set; }

    public MViewType<bool> BtnAutoUpdateCheckIsEnabled { get; set; }
    public MViewType<string> BtnAutoUpdateCheckText { get; set; }
    public MViewType<Visibility> BtnAutoUpdateCheckVisibility { get; set; }
    public MViewType<Visibility> AutoUpdateCheckStatusTextVisibility { get; set; }

    public System.Collections.Generic.List<TreeViewModel>  CountrySelectionList { get; set; }

    // ================================================
    // Commands
    public CommandBinding BindingCMDAutoUpdateCheck { get; private set; }
    /// <summary>
    /// Static, so all instances share one command; each instance creates its own CommandBinding for
    /// it in the constructor.
    /// </summary>
    public static readonly RoutedCommand CMDAutoUpdateCheck = new RoutedCommand("CMDAutoUpdateCheck", typeof(VMPageDlgHotSpotSettings));
    private void BindingCMDAutoUpdateCheck_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Without a linked VML object the command does nothing.
        if (vml != null)
        {
            vml.OnCMDAutoUpdateCheck();
        }
    }

    // ================================================
    // Ctor
    public VMPageDlgHotSpotSettings()
    {
        // Replaced in OnSetActive, so this text is only visible before activation.
        Header = new MViewType<string>("Placeholder");
        AutoUpdateCheckStatusText = new MViewType<string>("");

        AutoUpdate = new MViewType<bool>(false);
        WantRoamingpartners = new MViewType<bool>(false);

        BtnAutoUpdateCheckIsEnabled = new MViewType<bool>(false);
        BtnAutoUpdateCheckText = new MViewType<string>("");
        BtnAutoUpdateCheckVisibility = new MViewType<Visibility>(Visibility.Collapsed);
        // Must come after the text and enabled properties are created, or it would dereference
        // null. It overrides their initial values, leaving the button enabled with the idle
        // caption.
        UpdateBtnAutoUpdateCheckText(true);
        // The status line stays collapsed until a check is started or a result arrives.
        AutoUpdateCheckStatusTextVisibility = new MViewType<Visibility>(Visibility.Collapsed);

        // Define CommandBindings
        BindingCMDAutoUpdateCheck = new CommandBinding(CMDAutoUpdateCheck, BindingCMDAutoUpdateCheck_Executed);
    }

    /// <summary>
    /// True sets the idle caption and enables the button; false sets the running caption and
    /// disables it.
    /// </summary>
    internal void UpdateBtnAutoUpdateCheckText(bool bEnable)
    {
        if (bEnable)
        {
                BtnAutoUpdateCheckText.Value = "Jetzt aktualisieren";
                BtnAutoUpdateCheckIsEnabled.Value = true;
        }
        else
        {
            BtnAutoUpdateCheckText.Value = "Prüfung gestartet...";
            BtnAutoUpdateCheckIsEnabled.Value = false;
        }
    }

}
}
