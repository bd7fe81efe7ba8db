/*
 * View model for the WLAN problem page. It defines three routed commands and wraps each in a
 * CommandBinding. Each binding's Executed handler forwards to the matching method of the page
 * logic (vml) when that page logic exists. The class also exposes one visibility value per
 * command; all start Collapsed, and the page logic switches them to Visible after its availability
 * check.
 */
using System.Windows;
using System.Windows.Input;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;

namespace DlgManagerNS.Pages.PageDlgSolveWlanProblems
{
  public partial class VMPageDlgSolveWlanProblems : VMPageBase
  {

    /// <summary>
    /// vml is looked up again on every access, and param goes through it, so param needs a non-null
    /// vml.
    /// </summary>
    public VMLPageDlgSolveWlanProblems vml { get { return this.GetVML<VMLPageDlgSolveWlanProblems>(); } }
    public DlgSolveWlanProblemsParameter param { get { return this.vml.GetParam<DlgSolveWlanProblemsParameter>(); } }



    #region Commands

    /// <summary>
    /// Static commands shared by all instances; each instance builds its own CommandBinding for
    /// them in the constructor.
    /// </summary>
    public static readonly RoutedCommand CMDLinkWlanSuppKB918997 = new RoutedCommand("CMDLinkWlanSuppKB918997", typeof(VMPageDlgSolveWlanProblems));
    public static readonly RoutedCommand CMDLinkWPA2FixKB917021  = new RoutedCommand("CMDLinkWPA2FixKB917021",  typeof(VMPageDlgSolveWlanProblems));
    public static readonly RoutedCommand CMDStartWZCService      = new RoutedCommand("CMDStartWZCService",      typeof(VMPageDlgSolveWlanProblems));

    public CommandBinding BindingCMDLinkWlanSuppKB918997 { get; private set; }
    private void BindingCMDLinkWlanSuppKB918997_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // With no page logic available the command silently does nothing.
      if (this.vml != null)
      {
        this.vml.BindingCMDLinkWlanSuppKB918997_Executed();
      }
    }

    public CommandBinding BindingCMDLinkWPA2FixKB917021 { get; private set; }
    private void BindingCMDLinkWPA2FixKB917021_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      if (this.vml != null)
      {
        this.vml.BindingCMDLinkWPA2FixKB917021_Executed();
      }
    }

    public CommandBinding BindingCMDStartWZCService { get; private set; }
    private void BindingCMDStartWZCService_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      if (this.vml != null)
      {
        this.vml.BindingCMDStartWZCService_Executed();
      }
    }

    #endregion Commands


    public MViewType<Visibility> CMDLinkWlanSuppKB918997Visibility { get; set; }
    public MViewType<Visibility> CMDLinkWPA2FixKB917021Visibility  { get; set; }
    public MViewType<Visibility> CMDStartWZCServiceVisibility      { get; set; }



    /// <summary>
    /// Creating the visibility values here ensures they exist before the page logic assigns their
    /// Value during activation.
    /// </summary>
    public VMPageDlgSolveWlanProblems()
    {
      CMDLinkWlanSuppKB918997Visibility = new MViewType<Visibility>(Visibility.Collapsed);
      BindingCMDLinkWlanSuppKB918997 = new CommandBinding(CMDLinkWlanSuppKB918997);
      BindingCMDLinkWlanSuppKB918997.Executed += new ExecutedRoutedEventHandler(BindingCMDLinkWlanSuppKB918997_Executed);

      CMDLinkWPA2FixKB917021Visibility = new MViewType<Visibility>(Visibility.Collapsed);
      BindingCMDLinkWPA2FixKB917021 = new CommandBinding(CMDLinkWPA2FixKB917021);
      BindingCMDLinkWPA2FixKB917021.Executed += new ExecutedRoutedEventHandler(BindingCMDLinkWPA2FixKB917021_Executed);

      CMDStartWZCServiceVisibility = new MViewType<Visibility>(Visibility.Collapsed);
      BindingCMDStartWZCService = new CommandBinding(CMDStartWZCService);
      BindingCMDStartWZCService.Executed += new ExecutedRoutedEventHandler(BindingCMDStartWZCService_Executed);

      if (HelperDesignTime.IsInDesignTime)
      { }
    }

  }
}
