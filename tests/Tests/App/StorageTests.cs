using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using ELBEREN.CoreStorage;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// 013 storage as the main program's configuration and secure store use it: an XML document written through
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
