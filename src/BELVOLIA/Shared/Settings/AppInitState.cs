using System;
using System.Diagnostics;
using System.IO;
using Fendavel.MSystemHlp;
using OS = Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Shared.Settings
{
    /// <summary>
    /// Statische Klasse
    /// </summary>
    static class AppInitState
    {
        private static string _Filename;

        /// <summary>
        /// InitialSignal
        /// </summary>
        public static string InitialSignal
        {
            get
            {
                Init();
                return AppStateIniData.InitialSignal;
            }
        }

        /// <summary>
        /// A missing ini file counts as success, since there is then no signal to reset.
        /// </summary>
        public static bool ResetInitialSignal()
        {
            var Res = false;
            Init();
            OS.SystemErrorCodes syneCode = AppStateIniData.ResetInitialSignal(_Filename);
            if (syneCode == OS.SystemErrorCodes.SYNE_OK
                || syneCode == OS.SystemErrorCodes.SYNE_FILE_NOT_FOUND)
            {
                Res = true;
            }
            // Only in DEBUG_OUT builds.
            Debugout(string.Format("RetVal = {0}", Res.ToString()));
            return Res;
        }

        /// <summary>
        /// Enthaelt die Implementierung zur Initialisierung aller Ini-Dateiverwaltungen
        /// </summary>
        private static void Init()
        {
            // Loads only once; later calls return at once because IsInit is set.
            if (AppStateIniData.IsInit)
                return;

            // Filename + Pfad abfuellen falls noch nicht fuer TAMH gesetzt
            // Das Setzen des Filenamens hier ist optional. Die Klasse 'AppStateIniData' hat einen default.
            // Im Falle der statischen AppStateIniData sollte dies aber aussagekräftig sein und besser so gesetzt werden.
            if (String.IsNullOrEmpty(_Filename))
                _Filename = Path.Combine(AppStateIniData.strIniFileFolder, "LORRAVEX.ini");

            // Jetzt das eigentliche Load()
            AppStateIniData.Load(_Filename);
        }

        [Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            OutputHelper.WriteLine("(AppInitState) - " + str);
        }

    }
}
