/*
 * Backs a wizard page that shows one access-error solution. It holds a bindable header, text,
 * image, rich details and data for two child controls, plus a router model and a WLAN profile
 * name. The constructor fills these with starting content. SetErrorCodeData later replaces them
 * from an ErrorCodeDataContainer and remembers its error code. Callers pass a string tag to
 * SolutionDetailsBtnClicked, which pairs it with that remembered code to pick a vml action, and to
 * SolutionDetailsImageLoaded, which maps it to an image.
 */
namespace WizAccessErrorNS.PageSolution
{
  using ObmeRia.MView.BaseClasses;
  using ObmeRia.MView.DatabindingHelper;
  using ObmeRia.MView.Helper;
  using ObmeRia.View.Controls;
  using ObmeRia.View.Helper;
  using System.Windows;
  using System.Windows.Documents;
  using System.Windows.Input;
  using System.Windows.Media;
  using System;
  using WizAccessErrorNS.Shared.MView;
  using WizAccessErrorNS.Shared.View.Helper;

  /// <summary>
  /// A page view model derived from VMPageBase. Every MViewType property is created in the
  /// constructor before any value is set on it, so none of them is null after construction.
  /// </summary>
  public class VMPageSolution : VMPageBase
  {
    /// <summary>
    /// Fetched anew through GetVML on every access. The click handler uses it both to reach the
    /// WizAccessErrorParameter and to start the chosen action.
    /// </summary>
    public VMLPageSolution vml
    {
      get
      {
        return GetVML<VMLPageSolution>();
      }
    }

    public MViewType<string> Header { get; set; }
    public MViewType<string> SolutionText { get; set; }
    public MViewType<ImageSource> SolutionTextImageSource { get; set; }
    public MViewType<FlowDocument> SolutionDetails { get; set; }
    /// <summary>
    /// Routermodel and WLANProfileName are only overwritten by SetErrorCodeData when the incoming
    /// value differs from string.Empty, so an empty value keeps whatever an earlier call stored.
    /// </summary>
    public MViewType<string> Routermodel { get; set; }
    public MViewType<string> WLANProfileName { get; set; }
    public MViewType<VMDAccessErrorControl> AccessErrorControlData { get; set; }
    public MViewType<VMDAccErrSolutionErrorDetailsControl> AccErrSolutionErrorDetailsControlData { get; set; }

    /// <summary>
    /// Static and shared by all instances; BindingCMDTest ties it to each instance's own Executed
    /// handler.
    /// </summary>
    public static readonly RoutedCommand CMDTest = new RoutedCommand("CMDTest", typeof(VMPageSolution));
    public CommandBinding BindingCMDTest { get; set; }
    
    public VMPageSolution()
      : base()
    {
      // Each wrapper starts from null and then receives the default header and text, which stay in
      // place until SetErrorCodeData is called.
      Header = new MViewType<string>(null);
      SolutionText = new MViewType<string>(null);
      Header.Value = "Überprüfung des eingerichteten Funknetzwerks (WLAN)";
      SolutionText.Value = "Überprüfen Sie, ob Sie sich in Reichweite des Funknetzwerks (WLAN) befinden. Wenn dies der Fall ist, klicken Sie auf \"Weiter\"";
      ImageLoaderExt iLMenu = new ImageLoaderExt();
      iLMenu.Image = ImagesEnum.signalstaerke_4;
      SolutionTextImageSource = new MViewType<ImageSource>(null);
      // ProvideValue is called without a service provider and its result is cast with as, so the
      // image is null if the loader returns anything other than an ImageSource.
      SolutionTextImageSource.Value = iLMenu.ProvideValue(null) as ImageSource;

      SolutionDetails = new MViewType<FlowDocument>(null);
      Routermodel = new MViewType<string>(null);
      WLANProfileName = new MViewType<string>(null);
      AccessErrorControlData = new MViewType<VMDAccessErrorControl>(null);
      AccErrSolutionErrorDetailsControlData = new MViewType<VMDAccErrSolutionErrorDetailsControl>(null);
      ImageLoaderExt iLAccErr = new ImageLoaderExt();
      // The starting child-control data uses the NoRouterNoInet state, ErrorCode.INIT for both
      // codes, and wlan set to false.
      AccessErrorControlData.Value = AccessErrorControlDataGenerator.GenerateData(AECState.NoRouterNoInet, false);
      AccErrSolutionErrorDetailsControlData.Value = AccErrSolutionErrorDetailsDataGenerator.GenerateData(ErrorCode.INIT, ErrorCode.INIT, false);

      BindingCMDTest = new CommandBinding(CMDTest);
      BindingCMDTest.Executed += BindingCMDTest_Executed;

      // In the designer only, the details data is rebuilt for ErrorCode.L1000 so the design
      // surface shows a filled-in error; header, text and access-error data get the same values as
      // above.
      if (HelperDesignTime.IsInDesignTime == true)
      {
        Header.Value = "Überprüfung des eingerichteten Funknetzwerks (WLAN)";
        SolutionText.Value = "Überprüfen Sie, ob Sie sich in Reichweite des Funknetzwerks (WLAN) befinden. Wenn dies der Fall ist, klicken Sie auf \"Weiter\"";
        ImageLoaderExt iLMenu2 = new ImageLoaderExt();
        iLMenu2.Image = ImagesEnum.Anf_Prog_ErsteSchritte;
        AccessErrorControlData.Value = AccessErrorControlDataGenerator.GenerateData(AECState.NoRouterNoInet, false);
        AccErrSolutionErrorDetailsControlData.Value = AccErrSolutionErrorDetailsDataGenerator.GenerateData(ErrorCode.L1000, ErrorCode.L1000, false);
      }
    }

    /// <summary>
    /// Set by SetErrorCodeData and read by SolutionDetailsBtnClicked. Before the first
    /// SetErrorCodeData call it holds the default ErrorCode value.
    /// </summary>
    ErrorCode _currentErrorCode;
    /// <summary>
    /// Replaces the displayed content from data. The wlan flag goes to both generators, and the
    /// details generator gets both data.ErrorCode and data.AddiErrorCode. The error code is stored
    /// first, so later button clicks act on this container's error.
    /// </summary>
    internal void SetErrorCodeData(ErrorCodeDataContainer data, bool wlan)
    {
      _currentErrorCode = data.ErrorCode;
      AccessErrorControlData.Value = AccessErrorControlDataGenerator.GenerateData(data.AccessErrorControlState, wlan);
      AccErrSolutionErrorDetailsControlData.Value = AccErrSolutionErrorDetailsDataGenerator.GenerateData(data.ErrorCode, data.AddiErrorCode, wlan);
      Header.Value = data.SolutionHeader;
      SolutionText.Value = data.SolutionText;
      SolutionDetails.Value = null; //muss hier null zuweisen, damit ein neues Object erstellt wird. Ansonsten kann es bei zwei hintereinander folgenden Fehlerbildern mit einem LTE-Fehlerbild zu einem doppelten Hyperlink reference-Objekt kommen.
      SolutionDetails.Value = data.SolutionDetails;
      // Because null is not equal to string.Empty, a null router model or profile name is still
      // assigned; only an exact empty string leaves the old value.
      if (data.Routermodel != string.Empty)
      {
        Routermodel.Value = data.Routermodel;
      }
      if (data.WLANProfileName != string.Empty)
      {
        WLANProfileName.Value = data.WLANProfileName;
      }
    }
    void BindingCMDTest_Executed(object sender, ExecutedRoutedEventArgs e)
    {
    }

    /// <summary>
    /// Maps a tag to an image. Tags "1" and "3" both give Access_Error_LAN_1_1, while "2", "4", "5"
    /// and "6" each give their own entry. Any other tag falls back to Anf_Prog_ErsteSchritte, so a
    /// value is always returned. A null tag throws, since Equals is called on it.
    /// </summary>
    internal ImagesEnum? SolutionDetailsImageLoaded(string tag)
    {
      ImagesEnum Result = ImagesEnum.Anf_Prog_ErsteSchritte;
      if (tag.Equals("1") == true)
      {
        Result = ImagesEnum.Access_Error_LAN_1_1;
      }
      else if (tag.Equals("2") == true)
      {
        Result = ImagesEnum.NoInternetAccces_Network_Adapter_FBox;
      }
      else if (tag.Equals("3") == true)
      {
        Result = ImagesEnum.Access_Error_LAN_1_1;
      }
      else if (tag.Equals("4") == true)
      {
        Result = ImagesEnum.AccessErrorAdapterEingehend;
      }
      else if (tag.Equals("5") == true)
      {
        Result = ImagesEnum.Access_Error_WLANLAN;
      }
      else if (tag.Equals("6") == true)
      {
        Result = ImagesEnum.Ti_TechInfo_NCSI;
      }
      return Result;
    }

    /// <summary>
    /// Dispatches on the pair of remembered error code and tag. Branches are tested top to bottom
    /// and the first match wins; a pair that matches no branch does nothing. Each matching branch
    /// copies the current error code into the shared WizAccessErrorParameter before it calls the
    /// vml action. Example: with L6220 and tag "1", the code is stored and StartRASDialing runs.
    /// </summary>
    internal void SolutionDetailsBtnClicked(string tag)
    {
      if ( ((_currentErrorCode == ErrorCode.L3000) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W3000) && (tag.Equals("1") == true)))
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.ActivateNetwAdapter();
      }
      else if (((_currentErrorCode == ErrorCode.L5200) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L6330) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W4000) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W5330) && (tag.Equals("1") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.OpenTcpIpProperties();
      }
      else if ((_currentErrorCode == ErrorCode.W5310) && (tag.Equals("1") == true))
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.StartWLANDialing();
      }
      else if ((_currentErrorCode == ErrorCode.L6210) && (tag.Equals("1") == true))
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.StartWizConnCnfNewDSL();
      }
      else if ((_currentErrorCode == ErrorCode.W5320C) && (tag.Equals("1") == true))
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.StartWizConnCnfNewWLAN();
      }
      else if ((_currentErrorCode == ErrorCode.L6220) && (tag.Equals("1") == true))
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.StartRASDialing();
      }
      else if (((_currentErrorCode == ErrorCode.L7310B) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L7200) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L8100) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L8110) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L8200) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L9310) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L9422) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H9310) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H9422) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W6310B) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W6200) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W7100) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W7110) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W7200) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W8310) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W8422) && (tag.Equals("1") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.OpenGatewayWebUI();
      }
      else if (((_currentErrorCode == ErrorCode.L9100) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W8100) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H9100) && (tag.Equals("1") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.StartAAK();
      }
      else if (((_currentErrorCode == ErrorCode.L9100) && (tag.Equals("2") == true))
        || ((_currentErrorCode == ErrorCode.W8100) && (tag.Equals("2") == true))
        || ((_currentErrorCode == ErrorCode.H9100) && (tag.Equals("2") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.OpenGatewayWebUI();
      }
      else if (((_currentErrorCode == ErrorCode.L9410B) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W8410B) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1011) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1012) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1030) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1045) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1050) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1052) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H9410B) && (tag.Equals("1") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        vml.OpenGatewayWebUI();
      }
      else if (((_currentErrorCode == ErrorCode.L4000A) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.L8000A) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.W7000A) && (tag.Equals("1") == true))
        || ((_currentErrorCode == ErrorCode.H1040A) && (tag.Equals("1") == true))
        )
      {
        vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
        // Only W7000A passes true to ShowGrafic; L4000A, L8000A and H1040A pass false.
        bool supported = false;
        if (_currentErrorCode == ErrorCode.W7000A)
        {
          supported = true;
        }
        vml.ShowGrafic(supported);
      }
      else if ((_currentErrorCode == ErrorCode.H1020) )
      {
        if (tag.Equals("1") == true)
        {
          vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
          vml.OpenLTE_Verfuegbarkeit_UI();
        }
        else if (tag.Equals("2") == true)
        {
          vml.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = _currentErrorCode;
          vml.OpenLTE_Sender_Map_UI();
        }
      }
    }
  }
}
