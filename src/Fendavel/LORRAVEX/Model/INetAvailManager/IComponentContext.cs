namespace LORRAVEX.Model.INetAvailManager
{
  /// <summary>
  /// Das ActionEngine implementiert IComponentContext und wird den einzenen Aktionen (IComponent)
  /// übergeben. Dadurch kann jede einzelne Aktion verschiedene Information über die
  /// Abarbeitung des Vorganges (Start von Komponente, Ende von Komponente, Info z.B. zur
  /// jetzigen Fähigkeit neue Netzturbo-Komponenten zusätzlich an die laufende Aktion
  /// anzukoppeln) vom ActionEngine erhalten, um sich entwender selbst zu blocken
  /// (z.B. Schreibzugriff auf eine Filedatei), oder Anfragen an das ActionEngine (z.B. Anfrage
  /// für eine weitere Netzturbo-Aktion) zu stellen.
  /// </summary>
  internal interface IComponentContext
  {
    /// <summary>
    /// Called by a component when it begins its work.
    /// </summary>
    void SignalComponentStarted(IComponent iSignaller);

    void SignalComponentEnded(IComponent iSignaller);

    /// <summary>
    /// Reports that the action is done. The flag decides whether the engine may continue its chain
    /// with further actions.
    /// </summary>
    void SignalFinishedAction(bool allowINetAvailChainContinue, IComponent signallingIComp);

    void DebugOut(string str);
  }
}
