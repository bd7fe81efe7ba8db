using System;

namespace Fendavel.MInfraIS2.Info
  {
  /// <summary>
  /// Informationen über eine unterstützte WLAN Geschwindigkeit.
  /// </summary>
  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public sealed class InfoWlanSupportedRate : IComparable
    {
    /// <summary>
    /// Constructor
    /// </summary>
    public InfoWlanSupportedRate()
      {

      }

    /// <summary>
    /// Die Geschwindigkeit in MB
    /// </summary>
    [System.Runtime.Serialization.DataMember(Order = 1)]
    public int Rate
      {
      get; set;
      }

    /// <summary>
    /// true, wenn die Geschwindigkeit Basic ist, sonst false.
    /// </summary>
    [System.Runtime.Serialization.DataMember(Order = 2)]
    public bool IsBasic
      {
      get; set;
      }

    /// <summary>
    /// ToString override
    /// </summary>
    /// <returns>kurze Beschreibung des objects.</returns>
    public override string ToString()
      {
      return Rate.ToString() + (IsBasic ? " Basic" : " Nonbasic");
      }

    /// <summary>
    /// Interface Implementation, keine vollständige, reine Sortierung.
    /// </summary>
    /// <param name="obj">Object zum vergleichen</param>
    /// <returns>0, <0 oder >0</returns>
    public int CompareTo(object obj)
      { 
      // A null or foreign object sorts before this one, since the method returns 1.
      InfoWlanSupportedRate swr = obj as InfoWlanSupportedRate;
      if (swr == null)
        return 1;
      // The order is by text, not by number, so "11 Basic" comes before "2 Basic". This is only
      // meant for a stable sort order.
      return this.ToString().CompareTo(swr.ToString());
      }
    }
  }
