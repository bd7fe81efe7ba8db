using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using BELVOLIA.Shared.Settings;
using ELBEREN.CoreStorage;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// The storage as the main program's configuration and secure store use it: an XML document written through
  /// ELBERENStream into an encrypted file and read back; a file written under one key does not open under another.
  /// </summary>
  public class StorageTests : IDisposable {
    readonly string _dir = Path.Combine(Path.GetTempPath(), "app-storage-" + Guid.NewGuid().ToString("N"));

    public StorageTests() { Directory.CreateDirectory(_dir); }
    public void Dispose() { Directory.Delete(_dir, true); }

    static SecureString Secure(string s) {
      var ss = new SecureString();
      foreach (char c in s) ss.AppendChar(c);
      return ss;
    }

    [Fact]
    public void ConfigWrittenEncryptedIsReadBack() {
      string file = Path.Combine(_dir, "user.config.xml");
      var doc = new XmlDocument();
      doc.LoadXml("<Configuration><Section ID=\"General\"><Value ID=\"StartOnWindowsStart\">True</Value></Section></Configuration>");
      // the program's generated key, which the hardware key falls back to where no disk serial can be read
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Generated))
        doc.Save(stream);

      string raw = Encoding.ASCII.GetString(File.ReadAllBytes(file));
      Assert.DoesNotContain("StartOnWindowsStart", raw);

      var back = new XmlDocument();
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Generated))
        back.Load(XmlReader.Create(stream));
      Assert.Equal("True", back.SelectSingleNode("//Value[@ID='StartOnWindowsStart']").InnerText);
    }

    [Fact]
    public void PhraseStoreRoundTripsAndRefusesWrongPhrase() {
      string file = Path.Combine(_dir, "secure.dat");
      byte[] data = Encoding.UTF8.GetBytes("Speedport_Entry_1_Device_PWD=geheim");
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Phrase) { Phrase = Secure("richtig") })
        stream.Write(data, 0, data.Length);

      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Phrase) { Phrase = Secure("richtig") })
        Assert.Equal(data, stream.ReadAllBytes());

      // a wrong phrase never gives the data back: the padding check refuses it (ELBERENWrongKeyException),
      // or, when the random IV happens to leave valid padding, the bytes are garbage
      byte[] wrong = null;
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Phrase) { Phrase = Secure("falsch") })
        try { wrong = stream.ReadAllBytes(); } catch (ELBERENWrongKeyException) { }
      Assert.NotEqual(data, wrong);
    }

    /// <summary>
    /// Runs <paramref name="work"/> as a new start of the program would: in a new application domain (nothing cached)
    /// whose entry assembly is one of the project's unsigned programs, as the storage's assembly check wants, with
    /// the user key the domain's data "key" gives (the storage takes the Windows SID, which Mono lacks). Returns the
    /// domain's data "read".
    /// </summary>
    internal static string InProgram(CrossAppDomainDelegate work, string userKey = "S-1-5-21-1001") {
      AppDomain domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
      try {
        domain.ExecuteAssembly(new Uri(typeof(NMNetwAdaptAdmin.Program).Assembly.CodeBase).LocalPath, new string[0]);
        domain.SetData("key", userKey);
        domain.DoCallBack(work);
        return (string)domain.GetData("read");
      }
      finally { AppDomain.Unload(domain); }
    }

    static void SetPassword() {
      ELBERENStream.UserKey = Secure((string)AppDomain.CurrentDomain.GetData("key"));
      SecureStore.Speedport_Entry_1_Device_PWD = "geheim-1234";
      AppDomain.CurrentDomain.SetData("read", SecureStore.Speedport_Entry_1_Device_PWD);
    }

    static void ReadPassword() {
      ELBERENStream.UserKey = Secure((string)AppDomain.CurrentDomain.GetData("key"));
      try { AppDomain.CurrentDomain.SetData("read", SecureStore.Speedport_Entry_1_Device_PWD); }
      catch (ApplicationException e) { AppDomain.CurrentDomain.SetData("read", e.Message); }
    }

    [Fact]
    public void SecureStoreKeepsAPasswordEncryptedWithTheUserKey() {
      // the user's secure store in the program's data folder, which the storage shares with Config
      string file = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, System.Environment.UserName.ToLower().Replace('.', '_') + ".data");
      File.Delete(file);
      try {
        Assert.Equal("geheim-1234", InProgram(SetPassword));
        Assert.DoesNotContain("geheim-1234", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        Assert.Equal("geheim-1234", InProgram(ReadPassword));
        Assert.NotEqual("geheim-1234", InProgram(ReadPassword, "S-1-5-21-1002"));
      }
      finally { File.Delete(file); }
    }

    static void SetPasswordResetAndSaveAnother() {
      ELBERENStream.UserKey = Secure((string)AppDomain.CurrentDomain.GetData("key"));
      SecureStore.Speedport_Entry_1_Device_PWD = "geheim-1234";
      SecureStore.Reset();
      SecureStore.Speedport_Entry_1_Device_MAC = "00-11-22-33-44-55";
      AppDomain.CurrentDomain.SetData("read", SecureStore.Speedport_Entry_1_Device_PWD);
    }

    static void SetStartsResetAndSaveAnother() {
      ConfigUser.NumberOfOnlineManagerStarts = 7;
      ConfigUser.Reset();
      ConfigUser.LastAccessType = "LAN";
      AppDomain.CurrentDomain.SetData("read", ConfigUser.NumberOfOnlineManagerStarts.ToString());
    }

    static void ReadStarts() {
      AppDomain.CurrentDomain.SetData("read", ConfigUser.NumberOfOnlineManagerStarts.ToString());
    }

    [Fact]
    public void SecureStoreResetForgetsALoadedPassword() {
      string file = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, System.Environment.UserName.ToLower().Replace('.', '_') + ".data");
      string settings = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, "user_" + System.Environment.UserName.ToLower().Replace('.', '_') + ".config");
      File.Delete(file);
      File.Delete(settings);
      try {
        // after a reset the password is gone from memory, and a later save does not write it back
        Assert.Equal("", InProgram(SetPasswordResetAndSaveAnother));
        Assert.Equal("", InProgram(ReadPassword));
        // the settings store the same way: a reset setting stays reset
        Assert.Equal("0", InProgram(SetStartsResetAndSaveAnother));
        Assert.Equal("0", InProgram(ReadStarts));
      }
      finally { File.Delete(file); File.Delete(settings); }
    }

    [Fact]
    public void HeaderOfAnotherEncryptionIsRefused() {
      string file = Path.Combine(_dir, "secure.dat");
      byte[] data = { 1, 2, 3 };
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.Phrase) { Phrase = Secure("p") })
        stream.Write(data, 0, data.Length);
      using (var stream = new ELBERENStream(file, ELBERENStorageEncryption.User) { Phrase = Secure("p") })
        Assert.Throws<ELBERENFileHeaderBrokenException>(() => stream.ReadAllBytes());
    }
  }
}
