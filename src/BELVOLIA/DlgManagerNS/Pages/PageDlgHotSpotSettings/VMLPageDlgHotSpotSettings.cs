/*
 * Drives the hot-spot settings page. On activation it copies the auto-update, roaming and country
 * choices from the application configuration into VMPageDlgHotSpotSettings and builds a
 * continent/country check tree. On OK it validates that selection against the hotspot database and
 * writes it back. A manual update check closes an open database, starts an update and gets the
 * outcome later through the static HotspotDB.UpdateResult event. That handler and the
 * internet-availability handler both hop onto the GUI dispatcher before touching the view model.
 * UpdateResult is attached in OnInitPage and detached in OnCleanupPage; the availability handler
 * is attached in OnSetActive and detached in OnKillActive.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using MCommon;
using Fendavel.MSystemHlp.OS;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using MWindowsFormsHlp;
using LORRAVEX.Model;
using ObmeRia.View.Controls;
using Fendavel.MSystemHlp.HSDB;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;

namespace DlgManagerNS.Pages.PageDlgHotSpotSettings
{
	// ================================================
	// VMLPageDlgHotSpotSettings
	//
public class VMLPageDlgHotSpotSettings : VMLPageBase
{
	/// <summary>
	/// Set by an "as" cast in OnInitPage, so it is null when the running application does not
	/// implement the interface; every configuration step below is then skipped. OnCleanupPage sets
	/// it back to null.
	/// </summary>
	private ITAHMAppModelMain	lorravexAppModelMain;
    /// <summary>
    /// Static, so it is shared by every instance of this page. OnCMDAutoUpdateCheck sets it and
    /// clears it again before returning, so it only blocks calls that re-enter while that method is
    /// still running.
    /// </summary>
    private static bool bCMDAutoUpdateCheckSemaphore = false;


	// ================================================
	//
	public DlgHotSpotSettingsParameter		param
	{
		get
		{
			// Typed lookup through the base class; ApplyChanges and OnSetActive both read Header
			// from it.
			return	GetParam<DlgHotSpotSettingsParameter>();
		}
	}

	public	VMPageDlgHotSpotSettings	vm
	{
		get
		{
			return GetVM<VMPageDlgHotSpotSettings>();
		}
	}

	// ================================================
	// Events der Page
	//
	// Die Page wurde erzeugt aber noch nicht angezeigt.
	// Ruft VML.OnInitPage() auf.
	public override void OnInitPage()
	{
		base.OnInitPage();
		lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;

		// UpdateResult Event auf eine lokale Methode biegen um zu erfahren, ob das Update fehlgeschlagen ist.
		Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResult += new Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);

		// The page manager is told only after the page has done its own setup and subscribed.
		PageCalledOnInitPage(this);
	}

    // Die Page wurde aktiviert und angezeigt.
    // Ruft VML.OnSetActive() auf.
    public override bool OnSetActive()
    {
       if (lorravexAppModelMain != null)
        {
            IConfiguration iConfig = lorravexAppModelMain.GetIConfiguration();
            if (iConfig != null)
            {
                // The tree is rebuilt on every activation from the stored ISO2 codes, so unsaved
                // ticks from an earlier cancelled visit are discarded.
                vm.CountrySelectionList = CreateCountrySelectionList(iConfig.HotSpotSettingsCountrySelection);
            }
        }

        // This value is only temporary when a configuration exists, because UpdateHeader at the
        // end of this method overwrites it with the last-check text.
        vm.Header.Value = param.Header;

        // Wenn das Internet verfügbar ist, Button einblenden
        if (lorravexAppModelMain != null)
        {
            INetAvailabilityIndicatorStateBindingTarget inetAvailability = lorravexAppModelMain.GetINetAvailabilityIndicatorState() as INetAvailabilityIndicatorStateBindingTarget;
            if (inetAvailability != null && inetAvailability.INetAvailable != null)
            {
                // INetAvailable.Value is a bool?, so the button is shown only for true; both false
                // and null hide it.
                if (inetAvailability.INetAvailable.Value != null && false != inetAvailability.INetAvailable.Value)
                {
                    vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Visible;
                }
                else
                {
                    vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Hidden;
                }
            }
            else
            {
                // If no indicator or no INetAvailable property is available, the button is shown
                // rather than hidden.
                vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Visible;
            }
        }


        // Auf INetAvailable-Änderungen reagieren...
        if (lorravexAppModelMain != null)
        {
            ModelMain modelMain = lorravexAppModelMain.GetModelMain();
            if (modelMain != null)
            {
                // Added on every activation; OnKillActive removes it, which keeps repeated
                // activations from stacking duplicate handlers.
                modelMain.INetAvailableStateChanged += new EventHandler<MISCBCustomEventArgs<bool?>>(modelMain_INetAvailableStateChanged);
            }
        }

        if (lorravexAppModelMain != null)
        {
            IConfiguration iConfig = lorravexAppModelMain.GetIConfiguration();
            if (iConfig != null)
            {
                // The checkboxes start from the stored values each time, so edits only persist
                // through ApplyChanges.
                vm.AutoUpdate.Value = iConfig.HotSpotSettingsAutoUpdate;
                vm.WantRoamingpartners.Value = iConfig.HotSpotSettingsWantRoamingpartners;
            }
        }

        UpdateHeader();

        // The manager's answer decides whether activation succeeds.
        return PageCalledOnSetActive(this);
    }

    void UpdateHeader()
    {
        if (lorravexAppModelMain != null)
        {
            IConfiguration iConfig = lorravexAppModelMain.GetIConfiguration();
            if (iConfig != null)
            {
                // Zeit der letzten Updateprüfung im Header markieren!
                DateTime dtLastCheck = iConfig.HotSpotSettingsLastUpdateCheck;
                // DateTime.MinValue means no update check has been recorded yet.
                if (dtLastCheck.CompareTo(DateTime.MinValue) == 0)
                {
                    vm.Header.Value = "Es fand noch keine Aktualisierung statt.";
                }
                else
                {
                    // "D" and "T" are the long date and long time patterns of the current culture,
                    // placed into the fixed German sentence.
                    vm.Header.Value = String.Format("Letzte Aktualisierungsprüfung: {0}, {1} Uhr.", dtLastCheck.ToString("D"), dtLastCheck.ToString("T"));
                }
            }
        }
    }

    // Die Page wird deaktiviert und versteckt.
    // CallsVML.OnKillActive() auf..
    public override bool OnKillActive()
    {
        // Event-Handler entfernen!
        if (lorravexAppModelMain != null)
        {
            ModelMain modelMain = lorravexAppModelMain.GetModelMain();
            if (modelMain != null)
            {
                // A new delegate can remove the earlier one because delegate equality compares
                // target and method, not the instance.
                modelMain.INetAvailableStateChanged -= new EventHandler<MISCBCustomEventArgs<bool?>>(modelMain_INetAvailableStateChanged);
            }
        }

        return PageCalledOnKillActive(this);
    }

	// Click auf den OKButton
	// Aufruf der VML.OnApply() 
	public override bool OnApply()
	{
		// A false result returns false before the manager is called, so the dialog stays open
		// after a rejected OK.
		if (!ApplyChanges())
		{
			return false;
		}
		return	PageCalledOnApply(this);
	}

	// Die Page wird zerstört.
	// Ruft VML.OnCleanupPage() auf.
	public override void OnCleanupPage()
	{
		// UpdateResult Event wieder abmelden.
		Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResult -= new Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);

		// Any UpdateResult dispatched before cleanup but run afterwards finds this field null.
		lorravexAppModelMain = null;
		PageCalledOnCleanupPage(this);
	}

	// Page wird eingeblendet.
	// Ruft VML.OnShowPage() auf.
	public override void	OnShowPage()
	{
		PageCalledOnShowPage(this);
	}

	// Page wird ausgeblendet..
	// Ruft VML.OnHidePage() auf.
	public override void	OnHidePage()
	{
		PageCalledOnHidePage(this);
	}

	// Ruft VML.OnQueryIsModified() auf..
	public override bool	OnQueryIsModified()
	{
		return	PageCalledOnQueryIsModified(this);
	}

	// Ruft VML.OnQueryCancel() auf..
	public override bool	OnQueryCancel()
	{
		return	PageCalledOnQueryCancel(this);
	}
	// Ruft VML.OnCancel() auf..
	public override void	OnCancel()
	{
		PageCalledOnCancel(this);
	}

	// Ruft VML.OnOK() auf..
	public override void	OnOK()
	{
		PageCalledOnOK(this);
	}

    // Ruft VML.OnNext() auf..
    public override bool	OnNext()
	{
		return	PageCalledOnNext(this);
	}
	// Ruft VML.OnBack() auf..
	public override bool	OnBack()
	{
		return	PageCalledOnBack(this);
	}
	// Ruft VML.OnFinish() auf..
	public override bool	OnFinish()
	{
		return	PageCalledOnFinish(this);
	}

	// ================================================
	//
	internal bool	ApplyChanges()
	{
		// Resets the header to the parameter text before the checks run; UpdateHeader is not
		// called again here.
		vm.Header.Value = param.Header;
		if (lorravexAppModelMain != null)
		{
			// Wenn der HotSpot-Datenbedstand bereits initial überprüft wurde und sich nach den aktuellen Einstellungen des User keine HotSpot-Datensätze mehr finden,
			// wird das OK abgewiesen und der Benutzer aufgefordert, die Länderauswahl zuändern oder die "Roaming Partner" anzuhaken.
			// Selbst eingegebenen Zugangsdaten sind davon nicht betroffen!
            // Roaming ist nur ein künstlicher Länderkreis, der nicht bei ValidateCountrySelection("ROAMING") erkannt wird!
            if (HotspotDB.IsInit && HotspotDB.ValidateCountrySelection(GetSelectedCountries(vm.CountrySelectionList), vm.WantRoamingpartners.Value) == SystemErrorCodes.HSDB_NO_HOTSPOTS)
			{
				// Shown only when the database is initialised and the selection yields
				// HSDB_NO_HOTSPOTS; any other result code lets OK go through. Returning false
				// stops the configuration from being written.
				MessageBox.Show(SafeOwner(), "Online Manager", "Es konnten keine HotSpots für die aktuelle Länderauswahl gefunden werden." + Environment.NewLine + Environment.NewLine + "Ändern Sie die Auswahl der Länder oder der Roaming-Partner in den Einstellungen.", MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			IConfiguration iConfig = lorravexAppModelMain.GetIConfiguration();
			if(iConfig != null)
			{
				// The settings are written only after validation has passed.
				iConfig.HotSpotSettingsAutoUpdate	= vm.AutoUpdate.Value;
				iConfig.HotSpotSettingsWantRoamingpartners = vm.WantRoamingpartners.Value;

				// GetSelectedCountries returns null if the tree is not a single root, so null can
				// be stored here; CreateCountrySelectionList then treats it as no ticked
				// countries.
				iConfig.HotSpotSettingsCountrySelection = GetSelectedCountries(vm.CountrySelectionList);
			}
		}

		// Also true when no application model is available, in which case nothing is saved.
		return true;

	}

	// ================================================
	// Ergebnis des HotSpot-Datenbankupdates im GUI-Thread verarbeiten
	void HotspotDB_UpdateResult(object sender, Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResultEventArgs e)
	{
		// UpdateResult may arrive on a worker thread, so all view-model work is queued to the GUI
		// thread. With no dispatcher the result is dropped.
		if (_guiDispatcher != null)
		{
			_guiDispatcher.BeginInvoke(DispatcherPriority.Normal,
		        new DispatcherOperationCallback(delegate(object a)
				{
					//Detektor der letzten Updateprüfung, Resultat in die Config übertragen!
					if (e != null)
					{
						// After OnCleanupPage this field is null, so a late result is neither
						// saved nor able to fail here.
						IHSDBUpdateSignalExternal hsdbUpdateSignalExtern = lorravexAppModelMain != null ? lorravexAppModelMain.GetIHSDBUpdateSignalExternal() : null;
						// The result is saved for success and failure alike, before the status
						// text is chosen.
						if(hsdbUpdateSignalExtern != null) hsdbUpdateSignalExtern.SaveHSDBUpdateResultToConfig(e.ErrorCode, e);

						if (e.ErrorCode == SystemErrorCodes.NO_ERROR )
						{
							vm.AutoUpdateCheckStatusText.Value = e.UpdateAvailable ? "Letzte Updateprüfung: Ein HotSpot Datenbankupdate wurde erfolgreich durchgeführt." : "Letzte Updateprüfung: Es liegt keine neue Version der HotSpot Datenbank vor.";
							// Re-reads the last-check time from the configuration, which was just
							// updated by the save above.
							UpdateHeader();
						}
						else
						{
							vm.AutoUpdateCheckStatusText.Value = "Letzte Updateprüfung: Die HotSpot Update Verwaltung meldet einer Fehler. Versuchen Sie es noch einmal.";
						}
					}
                    else
                    {
                        vm.AutoUpdateCheckStatusText.Value = "Letzte Updateprüfung: Es ist ein interner Programmfehler aufgetreten. Versuchen Sie es noch einmal.";
                    }

                    // The status line is made visible on every path, including the null-argument
                    // case.
                    vm.AutoUpdateCheckStatusTextVisibility.Value = Visibility.Visible;

                    // Button wieder auf Anfang setzen
                    vm.UpdateBtnAutoUpdateCheckText(true);

					// DispatcherOperationCallback must return an object; the return value is not
					// used.
					return null;
				}), null);
		}
	}

    // ================================================
    // Commands
    internal void OnCMDAutoUpdateCheck()
    {
        // A call made while the flag is set does nothing at all, not even give a status message.
        if (!bCMDAutoUpdateCheckSemaphore)
        {
            // BUG : 23957
            // Feedback message to the user
            bCMDAutoUpdateCheckSemaphore = true;
            // The button stays disabled until HotspotDB_UpdateResult re-enables it or starting the
            // update fails below.
            vm.UpdateBtnAutoUpdateCheckText(false);
            vm.AutoUpdateCheckStatusText.Value = "Updatevorgang wird gestartet...";
            vm.AutoUpdateCheckStatusTextVisibility.Value = Visibility.Visible;

            if (lorravexAppModelMain != null)
            {
                SystemErrorCodes closeError = SystemErrorCodes.NO_ERROR;
                // An open database is closed first. If Close fails, StartUpdate is skipped and
                // closeError keeps the close error, so one variable carries both results.
                if (HotspotDB.IsOpen == true)
                {
                    closeError = Fendavel.MSystemHlp.HSDB.HotspotDB.Close();
                }
                if (closeError == SystemErrorCodes.NO_ERROR)
                {
                    closeError = Fendavel.MSystemHlp.HSDB.HotspotDB.StartUpdate();
                }
                if (closeError != SystemErrorCodes.NO_ERROR)
                {
                    // On any failure no UpdateResult is expected, so the button is reset here.
                    vm.UpdateBtnAutoUpdateCheckText(true);
                    if (closeError == SystemErrorCodes.HSDB_OTHER_PROCESS_ACTIVE)
                    {
                        // Another process holds the database; the converter turns the database's
                        // current state into the message inserted into the sentence.
                        vm.AutoUpdateCheckStatusText.Value = String.Format("Letzte Updateprüfung: {0} Versuchen Sie es noch einmal.", ConverterHotSpotDBState2String.HotSpotDBInvalidState2String(HotspotDB.CurrentState));
                        vm.AutoUpdateCheckStatusTextVisibility.Value = Visibility.Visible;
                    }
                    else
                    {
                        vm.AutoUpdateCheckStatusText.Value = "Letzte Updateprüfung: Es ist ein Fehler beim Start des Updatevorgangs aufgetreten. Versuchen Sie es noch einmal.";
                        vm.AutoUpdateCheckStatusTextVisibility.Value = Visibility.Visible;
                    }
                }
            }
            // Refreshes the header right away, even though the update result usually comes later
            // through the event.
            UpdateHeader();
            bCMDAutoUpdateCheckSemaphore = false;
        }
    }

    // ================================================
    // Die Verfügbarkeit des Internets wurde geändert.
    // Auf INetAvailable-Änderungen nur in den Einstellungen reagieren 
    void modelMain_INetAvailableStateChanged(object sender, MISCBCustomEventArgs<bool?> e)
    {
        // Runs on whatever thread raises the event, so the change is queued to the GUI dispatcher.
        if (_guiDispatcher != null)
        {
            _guiDispatcher.BeginInvoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate(object a)
                {
                    // True shows the button and false hides it. Missing arguments or a null value
                    // show it, which differs from OnSetActive, where null hides it.
                    if (e!=null && e.Data.HasValue)
                    {
                        if (!e.Data.Value)
                        {
                            vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Hidden;
                        }
                        else
                        {
                            vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Visible;
                        }
                    }
                    else
                    {
                        vm.BtnAutoUpdateCheckVisibility.Value = Visibility.Visible;
                    }

                    return null;
                }), null);
        }
    }

    /// <summary>
    /// Builds a three-level tree: a root "alle", then one node per continent, then its countries. A
    /// country is included only if its continent maps to it and it appears in the HsdbIni list.
    /// Example: a config of ["DE","AT"] ticks just those two leaves and leaves every other leaf
    /// unticked. A null input leaves every country unticked.
    /// </summary>
    public List<TreeViewModel> CreateCountrySelectionList(string[] selectedCountriesFromConfig)
    {
        List<string> selectedCountriesList = null;
        if (selectedCountriesFromConfig != null)
        {
            selectedCountriesList = new List<string>(selectedCountriesFromConfig);
        }
        TreeViewModel root = new TreeViewModel("alle", null) { Children = new List<TreeViewModel>(), IsChecked = false };
        Dictionary<string, string> completeIso2Countries = Fendavel.MSystemHlp.HSDB.HotspotDB.HsdbIni.GetCompleteCountryCodeList();

        foreach (Continents continent in Fendavel.MSystemHlp.HSDB.HotspotDB.CountryCodeMapping.GetAllConts())
        {
            string continentName = Fendavel.MSystemHlp.HSDB.HotspotDB.CountryCodeMapping.GetContNameForContDe(continent);
            string[] iso2Countries = Fendavel.MSystemHlp.HSDB.HotspotDB.CountryCodeMapping.GetAllCountryCodesForCont(continent);
            // Keyed by German display name, so the countries come out in alphabetical order within
            // each continent.
            SortedDictionary<string, string> countriesInCont = new SortedDictionary<string,string>();
            foreach (string iso2Country in iso2Countries)
            {
                if (!String.IsNullOrEmpty(iso2Country) && completeIso2Countries.ContainsKey(iso2Country))
                {
                    string countryName = Fendavel.MSystemHlp.HSDB.HotspotDB.CountryCodeMapping.GetCountryNameForCountryCodeDe(iso2Country);
                    // If two codes share a display name, the later code replaces the earlier one.
                    countriesInCont[countryName] = iso2Country;
                }
            }
            // Continents with no listed country are left out of the tree.
            if (countriesInCont.Count > 0)
            {
                TreeViewModel contEntry = new TreeViewModel(continentName, continent) { IsChecked = false};
                foreach (string countryName in countriesInCont.Keys)
                {
                    string countryIso2Code = countriesInCont[countryName];
                    TreeViewModel countryEntry = new TreeViewModel(countryName, countryIso2Code);
                    contEntry.Children.Add(countryEntry);
                }
                root.Children.Add(contEntry);
            }
        }

        // Initialize runs before the check states are applied in the loop below.
        root.Initialize();
        if (root != null && root.Children != null)
        {
            foreach (var continent in root.Children)
            {
                if (continent != null && continent.Children != null)
                {
                    foreach (var country in continent.Children)
                    {
                        if (country != null && continent.Data != null)
                        {
                            string countryIso2Code = country.Data.ToString();
                            // List.Contains compares strings with case-sensitive ordinal equality,
                            // so stored codes must match the mapping's casing exactly.
                            country.IsChecked = (selectedCountriesList != null && selectedCountriesList.Contains(countryIso2Code));
                        }
                    }
                }
            }
        }
        // Wrapped in a one-element list because GetSelectedCountries accepts only exactly one
        // root.
        return new List<TreeViewModel>() { root };
    }

    /// <summary>
    /// Returns null for a null list, a list whose count is not 1, or a null root; otherwise it
    /// returns an array, which may be empty. Only leaf countries are read, so ticks on the root or
    /// a continent alone select nothing.
    /// </summary>
    public string[] GetSelectedCountries(List<TreeViewModel> countrySelectionList)
    {
        List<string> selectedCountries = new List<string>();
        String[] selectedCountriesArray = null;
        if (countrySelectionList != null && 1 == countrySelectionList.Count)
        {
            TreeViewModel root = countrySelectionList[0];
            if (root != null)
            {
                foreach (var continent in root.Children)
                {
                    if (continent != null)
                    {
                        foreach (var country in continent.Children)
                        {
                            // A null IsChecked counts as unticked.
                            if (country.IsChecked != null && (bool)country.IsChecked)
                            {
                                selectedCountries.Add((string)country.Data);
                            }
                        }
                    }
                }
                selectedCountriesArray = selectedCountries.ToArray();
            }
        }
        return selectedCountriesArray;
    }
}
}
