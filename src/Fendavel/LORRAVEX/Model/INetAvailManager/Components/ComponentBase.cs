using System;
using System.Diagnostics;
using Fendavel.MSystemHlp;

namespace LORRAVEX.Model.INetAvailManager.Components
{
  /// <summary>
  /// Basisklasse für Netzturbo-Komponenten, in welcher Signalling-Schnittstellen und gemeinsame Funktionalitäten enthalten sind, d.h. die von diversen Komponenten aufgerufen oder verwendet werden.
  /// </summary>
  internal class ComponentBase
  {
    internal readonly IComponentContext _context;

    /// <summary>
    /// The type is set once here and also tags the debug output.
    /// </summary>
    internal ComponentBase(IComponentContext context, ComponentType type)
    {
      Type = type;
      _context = context;
    }

    public ComponentType Type { get; private set; }

    /// <summary>
    /// Conditional means calls are compiled away unless INETACTION_DEBUG is defined in the calling
    /// file. UsedDorrolorComp defines it.
    /// </summary>
    [Conditional("INETACTION_DEBUG")]
    internal void DebugOutINETACTION(string str)
    {
      OutputHelper.WriteLine(string.Format("iacl:<{0}> {1}", Type.ToString(), str));
    }
  }
}
