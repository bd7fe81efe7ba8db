using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// Every pack URI (image, resource dictionary) and FindResource key that the parts' code and xaml name is held by
  /// the built ObmeRia or BELVOLIA assembly (their g.resources: lower-cased paths, xaml as baml), and each image there
  /// decodes; WPF throws on a missing one when the window or page is built.
  /// </summary>
  public class PackResourceTests {
    static string RepoRoot([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../.."));

    static Dictionary<string, byte[]> Resources(Assembly asm) {
      var all = new Dictionary<string, byte[]>();
      string name = asm.GetManifestResourceNames().Single(n => n.EndsWith(".g.resources"));
      using (var reader = new ResourceReader(asm.GetManifestResourceStream(name)))
        foreach (DictionaryEntry e in reader) {
          var bytes = new MemoryStream();
          ((Stream)e.Value).CopyTo(bytes);
          all[asm.GetName().Name.ToLowerInvariant() + ";" + e.Key] = bytes.ToArray();
        }
      return all;
    }

    [Fact]
    public void EveryResourceTheCodeNamesIsBuiltIn() {
      var built = Resources(typeof(global::ObmeRia.View.Helper.IconLoader).Assembly)
        .Concat(Resources(typeof(BELVOLIA.Shared.URIRedir).Assembly)).ToDictionary(p => p.Key, p => p.Value);
      var named = new List<string>();
      var keys = new List<string>();
      foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot(), "src"), "*", SearchOption.AllDirectories)
                 .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml"))) {
        string text = File.ReadAllText(file);
        foreach (Match m in Regex.Matches(text, "\"(?:pack://application:,,,)?/(\\w+);component/([^\"]+)\"", RegexOptions.IgnoreCase))
          named.Add(m.Groups[1].Value + ";" + m.Groups[2].Value);
        foreach (Match m in Regex.Matches(text, "\"pack://application:,,,/([^\";]+)\""))
          named.Add("BELVOLIA;" + m.Groups[1].Value); // the application's own assembly
        keys.AddRange(Regex.Matches(text, "FindResource\\(\"([^\"]+)\"\\)").Cast<Match>().Select(m => m.Groups[1].Value));
      }
      Assert.Contains("ObmeRia;View/ControlStyles/SelroliaWindow.xaml", named);
      var missing = named.Select(u => Regex.Replace(u.ToLowerInvariant(), "\\.xaml$", ".baml")).Where(u => !built.ContainsKey(u)).ToList();
      var bamls = built.Where(p => p.Key.EndsWith(".baml")).Select(p => Encoding.UTF8.GetString(p.Value)).ToList();
      missing.AddRange(keys.Where(k => !bamls.Any(b => b.Contains(k))));
      Assert.Empty(missing);
      foreach (var image in built.Where(p => p.Key.EndsWith(".png") || p.Key.EndsWith(".jpg")))
        using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(image.Value)))
          Assert.True(bitmap.Width > 0, image.Key);
    }
  }
}
