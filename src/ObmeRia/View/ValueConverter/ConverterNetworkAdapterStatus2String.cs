using Fendavel.MInfraIS2.Info;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The state of a network adapter as the views show it.
    /// </summary>
    public static class ConverterNetworkAdapterStatus2String
    {
        public static string NetworkAdapterStatus2String(AdapterStateValues state)
        {
            switch (state)
            {
                case AdapterStateValues.NotInit:
                    return "Unbekannt";
                case AdapterStateValues.Error:
                    return "Fehler";
                case AdapterStateValues.L2MediaWLan_Down:
                    return "Nicht verbunden";
                case AdapterStateValues.L3IP_Down:
                    return "Verbunden, keine IP-Adresse";
                case AdapterStateValues.L3IP_Up:
                    return "Verbunden";
                case AdapterStateValues.Disabled:
                    return "Deaktiviert";
                case AdapterStateValues.NotFoundButInDB:
                    return "Nicht gefunden";
                case AdapterStateValues.HardwareRemoved:
                    return "Entfernt";
                default:
                    return state.ToString();
            }
        }
    }
}
