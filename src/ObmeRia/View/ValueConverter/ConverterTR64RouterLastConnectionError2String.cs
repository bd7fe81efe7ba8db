namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The last connection error of the router (TR-064 LastConnectionError) as a text.
    /// </summary>
    public static class ConverterTR64RouterLastConnectionError2String
    {
        public static string TR64RouterLastConnectionError2String(string error)
        {
            switch (error)
            {
                case null:
                case "":
                case "ERROR_NONE":
                    return "Kein Fehler";
                case "ERROR_ISP_TIME_OUT":
                    return "Zeitüberschreitung beim Anbieter";
                case "ERROR_COMMAND_ABORTED":
                    return "Verbindungsaufbau abgebrochen";
                case "ERROR_NOT_ENABLED_FOR_INTERNET":
                    return "Nicht für das Internet freigeschaltet";
                case "ERROR_USER_DISCONNECT":
                    return "Vom Benutzer getrennt";
                case "ERROR_ISP_DISCONNECT":
                    return "Vom Anbieter getrennt";
                case "ERROR_IDLE_DISCONNECT":
                    return "Wegen Inaktivität getrennt";
                case "ERROR_FORCED_DISCONNECT":
                    return "Zwangstrennung";
                case "ERROR_AUTHENTICATION_FAILURE":
                    return "Anmeldung fehlgeschlagen";
                case "ERROR_ACCOUNT_DISABLED":
                    return "Zugang gesperrt";
                case "ERROR_ACCOUNT_EXPIRED":
                    return "Zugang abgelaufen";
                case "ERROR_PASSWORD_EXPIRED":
                    return "Kennwort abgelaufen";
                case "ERROR_RESTRICTED_LOGON_HOURS":
                    return "Anmeldung zu dieser Zeit nicht erlaubt";
                case "ERROR_SERVER_OUT_OF_RESOURCES":
                    return "Gegenstelle überlastet";
                case "ERROR_NO_CARRIER":
                    return "Kein Trägersignal";
                case "ERROR_NO_ANSWER":
                    return "Gegenstelle antwortet nicht";
                case "ERROR_IP_CONFIGURATION":
                    return "Fehler bei der IP-Konfiguration";
                case "ERROR_UNKNOWN":
                    return "Unbekannter Fehler";
                default:
                    return error;
            }
        }
    }
}
