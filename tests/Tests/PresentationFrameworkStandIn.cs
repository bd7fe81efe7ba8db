using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Tests {
  /// <summary>
  /// Mono has no PresentationFramework. A type of the code under test that names its Window or message box
  /// types in a field or signature loads only with that assembly: one with empty types of those names
  /// stands in for it, the same for every test of the process.
  /// </summary>
  static class PresentationFrameworkStandIn {
    static Assembly _wpf;

    static PresentationFrameworkStandIn() {
      AppDomain.CurrentDomain.AssemblyResolve += (s, e) => {
        if (!e.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal))
          return null;
        lock (typeof(PresentationFrameworkStandIn)) {
          if (_wpf == null) {
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(e.Name), AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationFramework");
            module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
            foreach (string name in new[] { "MessageBoxResult", "MessageBoxButton", "MessageBoxImage" })
              module.DefineEnum("System.Windows." + name, TypeAttributes.Public, typeof(int)).CreateType();
            _wpf = assembly;
          }
          return _wpf;
        }
      };
    }

    /// <summary>Serves the stand-in from now on.</summary>
    public static void Register() { }
  }
}
