/*
 * Holds the data and commands of a system diagnostics page: ten observable lists of SingleEntry
 * rows, one per information group, plus routed commands for refresh, print and export. The
 * constructor creates every list empty and attaches a CommandBinding to each command, whose
 * Executed handler forwards to the page's logic object returned by GetVML. SingleEntry is a simple
 * row of description, data, tooltip and traffic-light fields.
 */
using System;
using ObmeRia.MView.BaseClasses;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;

namespace BELVOLIA.Pages.PageSystemDiag
{
  class VMPageSystemDiag : VMPageBase
  {

    #region Static

    /// <summary>
    /// The commands are static and shared by all instances; their handlers only run once the
    /// matching Binding property is placed in an element's CommandBindings collection.
    /// </summary>
    public static readonly RoutedCommand CMDRefreshInformation =
      new RoutedCommand("CMDRefreshInformation", typeof(VMPageSystemDiag));
    public static readonly RoutedCommand CMDPrintInformation =
      new RoutedCommand("CMDPrintInformation", typeof(VMPageSystemDiag));
    public static readonly RoutedCommand CMDExportInformation =
      new RoutedCommand("CMDExportInformation", typeof(VMPageSystemDiag));
    #endregion

    /// <summary>
    /// Looked up through GetVML on every access instead of being stored in a field.
    /// </summary>
    public VMLPageSystemDiag vml
    {
      get { return GetVML<VMLPageSystemDiag>(); }
    }

    public VMPageSystemDiag()
    {
      // Every list is created here, so bound views start with empty, non-null collections.
      SystemInformation = new ObservableCollection<SingleEntry>();
      NetworkInformation = new ObservableCollection<SingleEntry>(); 
      RouterInformation = new ObservableCollection<SingleEntry>();
      SecurityInformation = new ObservableCollection<SingleEntry>();
      RASInformation = new ObservableCollection<SingleEntry>();
      MailInformation = new ObservableCollection<SingleEntry>();
      BrowserInformation = new ObservableCollection<SingleEntry>();
      TestInformation = new ObservableCollection<SingleEntry>();
      InternetAccessInformation = new ObservableCollection<SingleEntry>();
      ErrorHistory = new ObservableCollection<SingleEntry>();


      // Each binding subscribes only to Executed and not CanExecute.
      BindingCMDRefreshInformation = new CommandBinding(CMDRefreshInformation);
      BindingCMDRefreshInformation.Executed += new ExecutedRoutedEventHandler(BindingCMDRefreshInformation_Executed);

      BindingCMDPrintInformation = new CommandBinding(CMDPrintInformation);
      BindingCMDPrintInformation.Executed += new ExecutedRoutedEventHandler(BindingCMDPrintInformation_Executed);

      BindingCMDExportInformation = new CommandBinding(CMDExportInformation);
      BindingCMDExportInformation.Executed += new ExecutedRoutedEventHandler(BindingCMDExportInformation_Executed);
    }

    public CommandBinding BindingCMDRefreshInformation { get; private set; }
    private void BindingCMDRefreshInformation_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      vml.RefreshInformation();
    }

    public CommandBinding BindingCMDPrintInformation { get; private set; }
    private void BindingCMDPrintInformation_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Print and export do nothing when GetVML returns no logic object.
      if (vml != null)
      {
        vml.OnCMDPrintInformation();
      }
    }

    public CommandBinding BindingCMDExportInformation { get; private set; }
    private void BindingCMDExportInformation_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      if (vml != null)
      {
        vml.OnCMDExportInformation();
      }
    }


    public ObservableCollection<SingleEntry> SystemInformation { get; set; }
    public ObservableCollection<SingleEntry> NetworkInformation { get; set; }
    public ObservableCollection<SingleEntry> RouterInformation { get; set; }
    public ObservableCollection<SingleEntry> SecurityInformation { get; set; }
    public ObservableCollection<SingleEntry> RASInformation { get; set; }
    public ObservableCollection<SingleEntry> MailInformation { get; set; }
    public ObservableCollection<SingleEntry> BrowserInformation { get; set; }
    public ObservableCollection<SingleEntry> TestInformation { get; set; }
    public ObservableCollection<SingleEntry> InternetAccessInformation { get; set; }
    public ObservableCollection<SingleEntry> ErrorHistory { get; set; }
  }

  /// <summary>
  /// Each constructor sets TrafficLightVisibility to Collapsed, so the light stays hidden until a
  /// caller changes it.
  /// </summary>
  public class SingleEntry
  {
    /// <summary>
    /// With this constructor Data and Tooltiptext stay null.
    /// </summary>
    public SingleEntry(string description)
    {
      this.Description = description;
      this.TrafficLightVisibility = Visibility.Collapsed;
    }
    /// <summary>
    /// Tooltiptext stays null here.
    /// </summary>
    public SingleEntry(string description, string data)
    {
      this.Data = data;
      this.Description = description;
      this.TrafficLightVisibility = Visibility.Collapsed;
    }

    public SingleEntry(string description, string data, string tooltip)
    {
      this.Data = data;
      this.Description = description;
      this.TrafficLightVisibility = Visibility.Collapsed;
      this.Tooltiptext = tooltip;
    }

    public string Description { get; set; }
    public string Data { get; set; }
    /// <summary>
    /// Nullable, so the state can stay unset (null) as well as true or false; no constructor
    /// assigns it.
    /// </summary>
    public bool? TrafficLightState { get; set; }
    public Visibility TrafficLightVisibility { get; set; }
    public String Tooltiptext { get; set; }
  }
}
