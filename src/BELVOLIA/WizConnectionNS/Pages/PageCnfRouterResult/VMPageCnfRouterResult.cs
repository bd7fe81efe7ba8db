/*
 * View model for the router-result page of the connection wizard. The constructor sets every
 * bindable value: empty texts, null images, the change-settings header and collapsed sections. It
 * then pairs three static routed commands (export, print, try again) with instance handlers that
 * forward to the page logic object `vml`. In the designer it also fills both message texts with
 * sample wording so the layout can be previewed.
 */
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.RtrAgent;
using MCommon;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfRouterResult
{
	/// <summary>
	/// Bindable values are `MViewType` wrappers, so the view sees changes made through `.Value`.
	/// </summary>
	public class VMPageCnfRouterResult : VMPageBaseEx<VMLPageCnfRouterResult, WizConnectionParameter>
	{
		public MViewType<string> ResultHeaderMvT { get; set; }
		public MViewType<string> ResultOKMessage1TextMvT { get; set; }
		public MViewType<string> ResultOKMessage2TextMvT { get; set; }
		public MViewType<System.Windows.Media.ImageSource> ResultOKMessage1ImageMvT { get; private set; }
		public MViewType<System.Windows.Media.ImageSource> ResultOKMessage2ImageMvT { get; private set; }
		public MViewType<System.Windows.Visibility> VisibilityWLANData { get; set; }
		public MViewType<System.Windows.Visibility> VisibilityBtn_TryAgain { get; set; }

		public MViewType<string> SSIDMvT { get; set; }
		public MViewType<string> EncryptiontypeMvT { get; set; }
		public MViewType<string> NetKeyMvT { get; set; }

		/// <summary>
		/// Only `_ResultHeaderChange` is used in this class, as the starting header text.
		/// </summary>
		public string _ResultHeaderChange = "Funknetzwerk-Einstellungen ändern";
		public string _ResultHeaderON = "Funknetzwerk (WLAN) einschalten";
		public string _ResultHeaderOFF = "Funknetzwerk (WLAN) abschalten";

		public VMPageCnfRouterResult()
			: base()
		{
			this.ResultHeaderMvT = new MViewType<string>(this._ResultHeaderChange);
			this.ResultOKMessage1TextMvT = new MViewType<string>("");
			this.ResultOKMessage1ImageMvT = new MViewType<ImageSource>(null);
			this.ResultOKMessage2TextMvT = new MViewType<string>("");
			this.ResultOKMessage2ImageMvT = new MViewType<ImageSource>(null);

			this.SSIDMvT = new MViewType<string>("");
			this.EncryptiontypeMvT = new MViewType<string>("");
			this.NetKeyMvT = new MViewType<string>("");

			// Both sections start Collapsed, so the WLAN data block and the try-again button stay
			// hidden until some caller sets these values to Visible.
			this.VisibilityWLANData = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Collapsed);
			this.VisibilityBtn_TryAgain = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Collapsed);

			// A `CommandBinding` only fires once the view adds it to an element's
			// `CommandBindings`; these properties expose the bindings for that purpose.
			this.BindingCMDCnfWLANExport = new CommandBinding(CMDCnfWLANExport);
			this.BindingCMDCnfWLANExport.Executed += new ExecutedRoutedEventHandler(this.HandleExecutedCMDCnfWLANExport);
			this.BindingCMDCnfWLANPrint = new CommandBinding(CMDCnfWLANPrint);
			this.BindingCMDCnfWLANPrint.Executed += new ExecutedRoutedEventHandler(this.HandleExecutedCMDCnfWLANPrint);
			
			this.BindingCMD_TryAgainRouterTransfer = new CommandBinding(CMDBtn_TryAgainRouterTransfer);
			this.BindingCMD_TryAgainRouterTransfer.Executed += this.BindingCMD_TryAgainRouterTransfer_Executed;

			// The design-time branch never runs in the live application, so at runtime both
			// message texts stay empty until set from outside.
			if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime == true)
			{
				this.ResultOKMessage1TextMvT.Value   = @"Im Router und auf Ihrem Computer " +
												@"wurden die Daten erfolgreich übernommen:";
				this.ResultOKMessage2TextMvT.Value   = @"Damit weitere Geräte, die dieses Funknetzwerk (WLAN) benutzen, " +
												@"dies weiterhin können, müssen Sie nun diese Zugangsdaten in den entsprechenden " +
												@"Geräten ändern. Dazu können Sie die Ex- und Importfunktion des Online Managers verwenden.";
			}
		}

		/// <summary>
		/// The routed commands are static, so every instance and the XAML share one command object,
		/// identified by name and owner type.
		/// </summary>
		public static readonly RoutedCommand CMDCnfWLANExport = new RoutedCommand("CMDCnfWLANExport", typeof(VMPageCnfRouterResult));
		public CommandBinding BindingCMDCnfWLANExport { get; set; }
		public void HandleExecutedCMDCnfWLANExport(object sender, ExecutedRoutedEventArgs e)
		{
			this.vml.OnCMDCnfWLANExport();
		}

		public static readonly RoutedCommand CMDCnfWLANPrint = new RoutedCommand("CMDCnfWLANPrint", typeof(VMPageCnfRouterResult));
		public CommandBinding BindingCMDCnfWLANPrint { get; set; }
		public void HandleExecutedCMDCnfWLANPrint(object sender, ExecutedRoutedEventArgs e)
		{
			this.vml.OnCMDCnfWLANPrint();
		}

		public static readonly RoutedCommand CMDBtn_TryAgainRouterTransfer = new RoutedCommand("CMD_TryAgainRouterTransfer", typeof(VMPageCnfRouterResult));
		public CommandBinding BindingCMD_TryAgainRouterTransfer { get; private set; }
		/// <summary>
		/// Unlike the export and print handlers, this one calls into `vml` only when it is set.
		/// </summary>
		private void BindingCMD_TryAgainRouterTransfer_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.vml != null)
			{
				this.vml.OnBtn_TryAgainRouterTransfer();
			}
		}
	}
}
