namespace ObmeRia.View.Helper.OMConnectionControl
{
    /// <summary>
    /// Repräsentiert die Art des WAN-Zugangs
    /// </summary>
    public enum OMWANAccessType
    {
        /// <summary>
        /// Nicht definiert
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Die Verbindung existiert aufgrund eines LTE-Anschlusses
        /// </summary>
        LTE,
        /// <summary>
        /// Die Verbindung existiert aufgrund eines DSL-Anschlusses
        /// </summary>
        DSL,
        /// <summary>
        /// Die Verbindung existiert aufgrund eines Bündels aus LTE2 und DSL-Anschlussen (mehrere Wege wählbar)
        /// </summary>
        HybridBonding,
        /// <summary>
        /// Hybrid über DSL (Bündeln aus DSL-Anschlüssen - mehrere Wege möglich)
        /// </summary>
        HybridDSL,
        /// <summary>
        /// Hybrid über LTE (Bündeln aus LTE-Anschlüssen - mehrere Wege möglich)
        /// </summary>
        HybridLTE
    }
}
