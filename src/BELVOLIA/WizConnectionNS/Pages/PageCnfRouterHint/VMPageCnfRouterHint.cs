/*
 * Holds the bindable state of the router hint page: a header, two hint messages each with an
 * image, and the visibility of the second hint and of the WLAN data import/export area. The
 * constructor sets neutral start values, and the page logic class overwrites them on every
 * activation. In design mode it fills in sample Edit-mode content so the layout shows populated
 * text and icons.
 */
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Visibility = System.Windows.Visibility;

namespace WizConnectionNS.Pages.PageCnfRouterHint
{
	public class VMPageCnfRouterHint : VMPageBaseEx<VMLPageCnfRouterHint, WizConnectionParameter>
	{
        public MViewType<string> HeaderTxtMVT { get; set; }
        public MViewType<string> HintMessage1TextMvT { get; set; }
        /// <summary>
        /// The image properties have private setters, so callers change only their Value and never
        /// replace the bound object.
        /// </summary>
        public MViewType<ImageSource> HintMessage1ImageMvT { get; private set; }
        public MViewType<string> HintMessage2TextMvT { get; set; }
        public MViewType<ImageSource> HintMessage2ImageMvT { get; private set; }
        public MViewType<Visibility> VisibilityHintMessage2 { get; set; }
        public MViewType<Visibility> VisibilityWLANDataImpExp { get; set; }

        /// <summary>
        /// Public header texts that the page logic class copies into HeaderTxtMVT for each mode.
        /// </summary>
        public String _ResultHeaderChange = "Funknetzwerk-Einstellungen ändern";
        public String _ResultHeaderON = "Funknetzwerk (WLAN) aktivieren";
        public String _ResultHeaderOFF = "Funknetzwerk (WLAN) abschalten"; 


        public VMPageCnfRouterHint() 
        {
            // Field initialisers run before the constructor body, so _ResultHeaderChange is
            // already set when it is used here.
            HeaderTxtMVT = new MViewType<string>(_ResultHeaderChange);
            HintMessage1ImageMvT = new MViewType<ImageSource>(null);
            HintMessage1TextMvT = new MViewType<string>("");
            HintMessage2ImageMvT = new MViewType<ImageSource>(null);
            HintMessage2TextMvT = new MViewType<string>("");
            VisibilityHintMessage2 = new MViewType<Visibility>(Visibility.Visible);
            VisibilityWLANDataImpExp = new MViewType<Visibility>(Visibility.Hidden);
            // Design time only. At runtime the texts stay empty until the page logic fills them.
            if (HelperDesignTime.IsInDesignTime)
			{
                VisibilityWLANDataImpExp.Value = Visibility.Visible;
                HeaderTxtMVT.Value = _ResultHeaderChange;
                HintMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ArrowSymbol_32x32_Exchange);
                HintMessage1TextMvT.Value = String.Concat("Die neuen Einstellungen werden nun im Speedport gespeichert", " und auf diesem Computer übernommen. Während des Vorganges wird es zu einem Verbindungsabbruch kommen,", " die Verbindung wird danach automatisch wieder hergestellt.");
                HintMessage2ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_hellblau);
                HintMessage2TextMvT.Value = String.Concat("Achtung: Wenn Sie Einstellungen Ihres Speedports ändern,", " müssen Sie alle Geräte, die dieses Funknetzwerk (WLAN) benutzen ebenfalls neu konfigurieren.\n\n", "Am Ende dieses Assistenten werden Ihnen dazu nochmals die Zugangsdaten angezeigt und die Export-Funktion des Online Managers angeboten.");
                VisibilityHintMessage2.Value = Visibility.Visible;
			}
		}
	}
}
