/*
 * Exposes application paths from ELBERENEnvironment as static read-only properties, plus a start
 * URL looked up in a redirect table. Two protocol file names are built on ProgramDataPath and kept
 * after their first read.
 */
using System;
using ELBEREN.CoreStorage;
using MCommon;
using Fendavel.MSystemHlp;


namespace BELVOLIA.Shared.Settings
{
    ///	<summary>
    ///	Zusammenfassende Beschreibung für Environment.
    ///	</summary>
    public static class Environment
    {
        /// <summary>
        /// Thin static facade; every path comes straight from ELBERENEnvironment, which is not cached
        /// here.
        /// </summary>
        /// <summary>
        /// The web site opened after going online when the settings ask for the default one.
        /// </summary>
        public static string UrlAfterOnlineStart
        {
            get
            {
                // The URL is looked up in the redirect table by enum key on every read.
                return URIRedir.Table[URIRedir.URIRedirect.BrirenixDE];
            }
        }

        public static string ExePath
        {
            get
            {
                return ELBERENEnvironment.ExePath;
            }
        }

        public static string RootPath
        {
            get
            {
                return ELBERENEnvironment.RootPath;
            }
        }


        public static string DataPath
        {
            get
            {
                return ELBERENEnvironment.DataPath;
            }
        }

        public static string ProgramDataPath
        {
            get
            {
                return ELBERENEnvironment.ProgramDataPath;
            }
        }


        static string _DialProtocolFileName = null;
        public static string DialProtocolFileName
        {
            get
            {
                // The name is built once and cached, so a later change of ProgramDataPath is not
                // picked up. The plain concatenation needs ProgramDataPath to end with a
                // separator: for example, C:\Data\ gives C:\Data\Bandwidth.txt.
                if (_DialProtocolFileName != null)
                    return _DialProtocolFileName;

                _DialProtocolFileName = ProgramDataPath + @"Bandwidth.txt";
                return _DialProtocolFileName;
            }
        }



        static string _ErrorAssistantProtocolFileName = null;
        public static string ErrorAssistantProtocolFileName
        {
            get
            {
                if (_ErrorAssistantProtocolFileName != null)
                    return _ErrorAssistantProtocolFileName;

                // Gives ProgramDataPath followed by ErrorAssistant\Error.txt; no directory is
                // created here.
                _ErrorAssistantProtocolFileName = ProgramDataPath + @"ErrorAssistant\" + @"Error.txt";
                return _ErrorAssistantProtocolFileName;
            }
        }

    }
}
