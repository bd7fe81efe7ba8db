/*
 * Reads and writes files through a wrapper stream that can put a header in front of the content,
 * gzip it or Rijndael-encrypt it. The header holds a 4-byte magic number, 4 bytes of encryption
 * flags and an 8-byte content length, followed by an 8-byte IV length and the IV when Rijndael is
 * used. The constructor only records the file name, flags and header-check setting, or downloads
 * an http URL into memory. The first Read, ReadByte, Write or WriteByte builds the decoding or
 * encoding chain once, and that choice fixes the stream's direction. Keys come from the disk
 * serial, a phrase, the user SID or static SecureStrings, and GetKey hashes them with SHA-256.
 * Dispose writes the final length back into the header.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Management;
using System.Security;
using System.Security.Principal;
using System.Security.Permissions;
using System.Text;

namespace ELBEREN.CoreStorage
{
	/// <summary>
	/// Raised when a file's header is missing or its flags differ from the expected ones while
	/// header checking is on.
	/// </summary>
	public class ELBERENFileHeaderBrokenException : ApplicationException
	{
		public ELBERENFileHeaderBrokenException (string s) : base (s) { }
	}

	/// <summary>
	/// Raised for any failure while reading through the decoding chain, including the padding
	/// errors a wrong key produces.
	/// </summary>
	public class ELBERENWrongKeyException : ApplicationException
	{
		public ELBERENWrongKeyException (string s) : base (s) { }
	}

	public partial class ELBERENStream : Stream
	{
        private ELBERENProxy ElberenProxy = new ELBERENProxy();

        /// <summary>
        /// The short constructor always turns header checking on.
        /// </summary>
        public ELBERENStream (string filename, ELBERENStorageEncryption encryption)
			: this (filename, encryption, true) { }

        /// <summary>
        /// Per-instance phrase. A Phrase-flagged stream needs it set before the first read or
        /// write, because that is when the key is derived.
        /// </summary>
        public SecureString Phrase
        {
            get
            {
                return phrase;
            }
            set
            {
                phrase = value;
            }
        }

        /// <summary>
        /// UserKey and TempUserKey are static, so setting them affects every stream in the process.
        /// When UserKey is null the current Windows user's SID is used; when TempUserKey is null
        /// the user key is used.
        /// </summary>
        public static SecureString UserKey
        {
            get { return ukey; }
            set { ukey = value; }
        }

        public static SecureString TempUserKey
        {
            get { return tkey; }
            set { tkey = value; }
        }

        /// <summary>
        /// Allocates StreamSize bytes, taken from the header or, for a file without a header, from
        /// the file length. It loops because a CryptoStream or GZipStream may return fewer bytes
        /// than asked; if the data ends early, the tail of the array stays zero.
        /// checkReadVariableStream runs outside the try, so header and file-not-found errors keep
        /// their own exception types.
        /// </summary>
        public byte[] ReadAllBytes ()
		{
			checkReadVariableStream ();
			try
            {
                byte[] ret = new byte[StreamSize];
                int total = 0, n;
                while (total < ret.Length && (n = VariableStream.Read(ret, total, ret.Length - total)) > 0)
                    total += n;
                return ret;
			} 
			catch
            {
                throw new ELBERENWrongKeyException ("Falscher Schlüssel, die Datei kann nicht gelesen werden.");
			}
		}

        /// <summary>
        /// When writing with a header, the real length is known only now, so it is written over the
        /// 8 zero bytes reserved at StreamSizePosition. The position is then restored, so that the
        /// final padded block a CryptoStream writes while VariableStream is disposed lands after
        /// the data rather than over the header.
        /// </summary>
        protected override void Dispose(bool disposing) 
		{ 
			if (BaseStream != null)
            {
                if (UsedForWrite && (Encryption != ELBERENStorageEncryption.None))
                {
                    long Backup = BaseStream.Position;
                    BaseStream.Position = StreamSizePosition;
                    BaseStream.Write(BitConverter.GetBytes(StreamSize), 0, 8);
                    BaseStream.Position = Backup;
                }

                if (VariableStream != null)
                {
                    try
                    { 
                        // Errors from disposing the chain are swallowed so the base stream is
                        // still closed.
                        VariableStream.Dispose();
                    }
                    catch { }
                }
				BaseStream.Dispose ();
			}
		}

        /// <summary>
        /// Set only while a .xml file is opened for reading, so it stays false until the first
        /// read.
        /// </summary>
        public bool IsSoap
        {
            get
            {
                return soap;
            }
        }

		public override bool CanRead
        {
			get
            {
                // Before the first access VariableStream is null, so CanRead and CanWrite both
                // report true; the open paths below test these flags at that point.
                return (VariableStream == null) || (VariableStream.CanRead);
			}
		}

        public override bool CanSeek { get { return false; } }

        public override bool CanWrite
        {
            get
            {
                return (VariableStream == null) || (VariableStream.CanWrite);
            }
        }

        public override void Flush()
        {
            if (VariableStream != null)
            {
                VariableStream.Flush();
            }
            else if (BaseStream != null)
            {
                BaseStream.Flush();
            }
        }

        /// <summary>
        /// The decoded size is not available through Length; after the header is parsed it is held
        /// in StreamSize.
        /// </summary>
        public override long Length { get { throw new NotSupportedException("Not supported!"); } }

        public override long Position
        {
            get
            {
                if (VariableStream != null)
                {
                    return VariableStream.Position;
                }
                else if (BaseStream != null)
                {
                    return BaseStream.Position;
                }
                return -1;
            }
            set
            {
                if (VariableStream != null)
                {
                    VariableStream.Position = value;
                }
                else if (BaseStream != null)
                {
                    BaseStream.Position = value;
                }
            }
        }

        /// <summary>
        /// Counts StreamSize down as bytes are returned. For example, with StreamSize 10 a Read
        /// asking for 4096 bytes is clamped to 10 and sets StreamReadToEnd, so the next call
        /// returns 0 at once. Smaller requests return what the chain gives and subtract it.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (StreamReadToEnd) return 0;
            checkReadVariableStream();
            try
            {
                if (count > StreamSize)
                {
                    count = (int)StreamSize;
                    StreamReadToEnd = true;
                }
                int len = VariableStream.Read(buffer, offset, count);
                StreamSize -= len;
                return len;
            }
            catch
            {
                throw new ELBERENWrongKeyException("Falscher Key, Datei kann nicht gelesen werden.");
            }
        }

        /// <summary>
        /// Unlike Read, this method neither updates StreamSize nor checks StreamReadToEnd, so it
        /// keeps returning bytes until the underlying chain ends.
        /// </summary>
        public override int ReadByte()
        {
            checkReadVariableStream();
            try
            {
                return VariableStream.ReadByte();
            }
            catch
            {
                throw new ELBERENWrongKeyException("Falscher Key, Datei kann nicht gelesen werden.");
            }
        }

        /// <summary>
        /// Seek and SetLength act on the current decoding or encoding chain, which exists only
        /// after the first read or write.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return VariableStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            VariableStream.SetLength(value);
        }

        /// <summary>
        /// StreamSize counts the bytes before encoding; Dispose stores that count in the header.
        /// The chain may hold data back until it is disposed.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            checkWriteVariableStream();
            StreamSize += count;
            VariableStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            checkWriteVariableStream();
            StreamSize++;
            VariableStream.WriteByte(value);
        }

		private const uint MAGICNUMBER = 0x89ABCDEF;		// Magic number

		private ELBERENStorageEncryption Encryption;
		/// <summary>
		/// When false, a missing or mismatched header is accepted instead of raising
		/// ELBERENFileHeaderBrokenException.
		/// </summary>
		private bool	CheckHeader;

		private SecureString phrase;
		private Stream VariableStream;
		private Stream BaseStream;
		private string FileName;
		private byte[] IVec;
		/// <summary>
		/// When writing, this accumulates the bytes written. When reading, it is loaded from the
		/// header (or set to the file length) and then reduced by Read.
		/// </summary>
		private long StreamSize;
		/// <summary>
		/// Offset of the header's length field: 8 bytes, right after the magic number and the
		/// flags.
		/// </summary>
		private long StreamSizePosition;
		private bool UsedForWrite;
        private bool StreamReadToEnd;
		/// <summary>
		/// Makes the open checks run only once, so the first access decides whether this instance
		/// reads or writes.
		/// </summary>
		private bool checkedstream = false;

		private static SecureString ukey;
		private static SecureString tkey;

		private bool soap = false;

		/// <summary>
		/// Environment.SystemDirectory.Substring(0, 2) gives the system drive, such as "C:". The
		/// ASCII bytes of that drive's disk serial become the key material, and GetGeneratedKey is
		/// used when no serial is found.
		/// </summary>
		private byte[] GetHardwareKey ()
		{
			string driveletter = Environment.SystemDirectory.Substring (0,2);
			string serial = GetSerial (driveletter);
			if (String.IsNullOrEmpty (serial))
			{
				return GetGeneratedKey();
			}
			else
			{
				ASCIIEncoding enc = new ASCIIEncoding ();
				return enc.GetBytes (serial);
			}
		}

		/// <summary>
		/// Two WMI association queries go from the drive letter to its partition and then to the
		/// physical disk, and the disk's SerialNumber property is returned. Any failure along the
		/// way, such as no match, a null serial or WMI being unavailable, returns null. The finally
		/// block disposes the searcher and the last enumerator.
		/// </summary>
		private string GetSerial (string driveletter)
		{
			ManagementObjectSearcher oquery = null;
			ManagementObjectCollection.ManagementObjectEnumerator oon = null;
			
			try
			{
				oquery = new ManagementObjectSearcher (@"root\cimv2", @"ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + driveletter + @"'} WHERE AssocClass = Win32_LogicalDiskToPartition");
				oon = oquery.Get ().GetEnumerator ();
				oon.MoveNext ();
				ManagementObject oo = (ManagementObject)oon.Current;
				
				oquery.Query = new ObjectQuery (@"ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + oo["DeviceID"] + @"'} WHERE AssocClass = Win32_DiskDriveToDiskPartition");
				oquery.Scope = new ManagementScope (@"root\cimv2");
				
				oon = oquery.Get ().GetEnumerator ();
				oon.MoveNext ();
				return ((ManagementObject)oon.Current)["SerialNumber"].ToString ();
			}
			catch
            {
                return null;
			}
			finally
			{
				if (oquery != null) 
				{
					oquery.Dispose ();
					oquery = null;
				}
				if (oon != null) 
				{
					oon.Dispose ();
					oon = null;
				}
			}
		}

		/// <summary>
		/// A set UserKey is copied out through a BSTR and encoded as UTF-16, and ZeroFreeBSTR
		/// clears the unmanaged copy afterwards. Otherwise the current user's SID string, such as
		/// "S-1-5-21-...", is encoded as ASCII.
		/// </summary>
		private byte[] GetUserKey ()
		{
            if (UserKey != null)
			{
				IntPtr ptr = IntPtr.Zero;
				try
				{
					ptr = Marshal.SecureStringToBSTR (UserKey);
					return Encoding.Unicode.GetBytes(Marshal.PtrToStringBSTR (ptr));
				}
				finally
				{
					Marshal.ZeroFreeBSTR (ptr);
				}
			}
			else
			{
				string userid = WindowsIdentity.GetCurrent ().User.Value;
				ASCIIEncoding enc = new ASCIIEncoding ();
				return enc.GetBytes (userid);
			}
		}

        private byte[] GetTempKey()
        {
            if (TempUserKey != null)
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.SecureStringToBSTR(TempUserKey);
                    return Encoding.Unicode.GetBytes(Marshal.PtrToStringBSTR(ptr));
                }
                finally
                {
                    Marshal.ZeroFreeBSTR(ptr);
                }
            }
            else
            {
                return GetUserKey();
            }
        }

		/// <summary>
		/// Phrase must not be null; its UTF-16 bytes are the key material.
		/// </summary>
		private byte[] GetPhraseKey ()
		{
			IntPtr ptr = IntPtr.Zero;
			try
			{
                ptr = Marshal.SecureStringToBSTR (Phrase);
				return Encoding.Unicode.GetBytes (Marshal.PtrToStringBSTR (ptr));
			}
			finally
			{
				Marshal.ZeroFreeBSTR (ptr);
			}
		}

		/// <summary>
		/// The GZip bit is cleared and the remaining value must match a single member exactly, so
		/// other combinations reach the default branch and throw. Hardware is 0, so both 0 and 0x10
		/// select it. The result is always a 32-byte SHA-256 hash, which serves as the Rijndael
		/// key. enc is passed by reference so a Hardware request can be recorded as Generated.
		/// </summary>
		private byte[] GetKey (ref ELBERENStorageEncryption enc)
		{
			byte[] key = null;
			switch (enc & ~ELBERENStorageEncryption.GZip)
			{
                case ELBERENStorageEncryption.Hardware:
                    key = GetHardwareKey();
                    if (key == null)
                    {
                        key = GetGeneratedKey();
                        // Keeps the upper option bits and swaps the key source to Generated; for
                        // example, Hardware|GZip (0x10) becomes 0x18.
                        enc = (enc & (ELBERENStorageEncryption)0xF0) | ELBERENStorageEncryption.Generated;
                    }
                    break;

                case ELBERENStorageEncryption.Phrase:
                    key = GetPhraseKey();
                    break;

                case ELBERENStorageEncryption.User:
                    key = GetUserKey();
                    break;

                case ELBERENStorageEncryption.Temp:
                    key = GetTempKey();
                    break;

                case ELBERENStorageEncryption.None:
                    return null;

                case ELBERENStorageEncryption.Generated:
                    key = GetGeneratedKey();
                    break;

                default: 
					throw new NotSupportedException ("Unknown Encryption!");
			}
			SHA256Managed ha = new SHA256Managed ();
			return ha.ComputeHash (key);
		}

		/// <summary>
		/// Truncates the file, then writes the magic number, the flags, 8 zero bytes for the length
		/// and, when Rijndael is used, the IV length and the IV. The key is derived before the
		/// flags are written, so a Hardware key that falls back to Generated is recorded that way.
		/// </summary>
		private Stream CreateWriteStream (Stream filestream)
		{
			Stream writestream = BaseStream;
            writestream.SetLength (0);
            if (Encryption != ELBERENStorageEncryption.None)
            {
				byte[] Header = BitConverter.GetBytes (MAGICNUMBER);
				writestream.Write (Header, 0, Header.Length);

				byte[] key = GetKey (ref this.Encryption);
                // Temp is stored as User: 0x40 becomes 0x02 and 0x50 becomes 0x12. Readers
                // therefore see a User file, and CreateReadStream maps the difference back.
                ELBERENStorageEncryption EncryptionTemp = ((Encryption & ELBERENStorageEncryption.Temp) != 0) ? ((~ELBERENStorageEncryption.Temp) & Encryption) | ELBERENStorageEncryption.User : Encryption;
                writestream.Write(BitConverter.GetBytes((int)EncryptionTemp), 0, 4);
				StreamSizePosition = writestream.Position;

				byte[] Len = new byte[8];
				writestream.Write (Len, 0, Len.Length);

				RijndaelManaged rm = null;
                // Rijndael is set up only when neither the None bit nor the GZip bit is set. A
                // preset IVec replaces the random IV that RijndaelManaged generates.
                if ((Encryption & (ELBERENStorageEncryption.None | ELBERENStorageEncryption.GZip)) == 0)
                {
					rm = new RijndaelManaged ();
					rm.Key = key;
					if (IVec != null)
						rm.IV = IVec;
					writestream.Write (BitConverter.GetBytes ((long) rm.IV.Length), 0, 8);
					writestream.Write (rm.IV, 0, rm.IV.Length);
				}

				if ((Encryption & ELBERENStorageEncryption.GZip) == ELBERENStorageEncryption.GZip)
				{
					// leaveOpen is true so that disposing the chain leaves BaseStream open for
					// Dispose to patch the length and close it.
					writestream = new GZipStream (writestream, CompressionMode.Compress, true);
				}

				if ((Encryption & ELBERENStorageEncryption.None) != ELBERENStorageEncryption.None)
				{
					writestream = new CryptoStream (writestream, rm.CreateEncryptor (rm.Key, rm.IV), CryptoStreamMode.Write);
				}
			}
			return writestream;
		}

		/// <summary>
		/// Mirrors CreateWriteStream: it reads the magic number, flags, length and IV in the same
		/// order, then builds the decoding chain over the remaining bytes.
		/// </summary>
		private Stream CreateReadStream (Stream stream, ELBERENStorageEncryption ExpectedEncryption)
		{
			Stream readstream = stream;
            bool IsXmlFile = (stream is FileStream) && (Path.GetExtension ((stream as FileStream).Name).ToLower () == ".xml");
            soap = false;
			byte[] Header = new byte[4];
			readstream.Read (Header, 0, 4);
			if (BitConverter.ToUInt32 (Header,0) == MAGICNUMBER)
			{
				byte[] EncryptionHeader = new byte[4];
				readstream.Read (EncryptionHeader, 0, 4);
				ELBERENStorageEncryption Encryption = (ELBERENStorageEncryption) BitConverter.ToInt32 (EncryptionHeader,0);

				// Uses the flags found in the header, not the ones requested; GetKey may rewrite
				// them, for example Hardware to Generated when no serial is available.
				byte[] key = GetKey (ref Encryption);

				// Files written with Temp carry User in their header. When Temp is expected, a
				// header with the User bit gets the temp key instead, and the expected value is
				// rewritten the same way, so the comparison below can match; for example, expected
				// 0x40 and header 0x02 give the temp key and an expected value of 0x02.
				if ((ExpectedEncryption & ELBERENStorageEncryption.Temp) != 0)
				{
					if ((Encryption & ELBERENStorageEncryption.User) != 0)
					{
						ELBERENStorageEncryption enc = ELBERENStorageEncryption.Temp;
						key = GetKey(ref enc);
					}
					ExpectedEncryption = ((~ELBERENStorageEncryption.Temp) & ExpectedEncryption) | ELBERENStorageEncryption.User;
				}

				// A low nibble of 8 (Generated) bypasses the check, so a file requested as
				// Hardware but stored as Generated still opens.
				if (8 != ((int) Encryption & 0x0F) && Encryption != ExpectedEncryption && CheckHeader)
				{
                    throw new ELBERENFileHeaderBrokenException("Expected Header does not match found File Header!");
				}
				this.Encryption = Encryption;

				byte[] temp = new byte [8];
				readstream.Read (temp, 0, temp.Length);
				StreamSize = BitConverter.ToInt64 (temp, 0);

				RijndaelManaged rm = null;
				if ((Encryption & (ELBERENStorageEncryption.None | ELBERENStorageEncryption.GZip)) == 0)
				{
					byte[] ivecsize = new byte [8];
					readstream.Read (ivecsize, 0, ivecsize.Length);
					long ivsize = BitConverter.ToInt64 (ivecsize, 0);
					byte[] ivector = new byte [ivsize];
					readstream.Read (ivector, 0, (int)ivsize);
					rm = new RijndaelManaged();
					rm.Key = key;
					rm.IV = ivector;
				}

                // The payload starts here; the .xml branch seeks back to this point to rebuild the
                // chain.
                long pos = stream.Position;
				if ((Encryption & ELBERENStorageEncryption.GZip) == ELBERENStorageEncryption.GZip)
				{
					readstream = new GZipStream (readstream, CompressionMode.Decompress, true);
				}

				// With a stored length of zero no decryptor is attached, and Read returns nothing
				// because its count is clamped to zero.
				if ((Encryption & ELBERENStorageEncryption.None) != ELBERENStorageEncryption.None && StreamSize > 0)
				{
					readstream = new CryptoStream (readstream, rm.CreateDecryptor(), CryptoStreamMode.Read);
				}

                // For .xml files the first six decoded bytes are compared case-insensitively with
                // "<soap-" to set IsSoap. The chain cannot rewind and may have buffered beyond
                // those bytes, so the base stream is sought back to the payload start and a fresh
                // chain is built.
                if (IsXmlFile)
                {
                    byte[] temp22 = new byte[6];
                    if (readstream.Read(temp22, 0, temp22.Length) == 6)
                    {
                        String help2 = null;
                        foreach (byte b in temp22)
                        {
                            help2 += ((char)b);
                        }
                        soap = help2.ToLower() == "<soap-";
                    }
                    stream.Seek(pos, SeekOrigin.Begin);
                    readstream = stream;
                    if ((Encryption & ELBERENStorageEncryption.GZip) == ELBERENStorageEncryption.GZip)
                    {
                        readstream = new GZipStream(readstream, CompressionMode.Decompress, true);
                    }

                    if ((Encryption & ELBERENStorageEncryption.None) != ELBERENStorageEncryption.None && StreamSize > 0)
                    {
                        readstream = new CryptoStream(readstream, rm.CreateDecryptor(), CryptoStreamMode.Read);
                    }
                }
			}
			else
			{
                // A file without the magic number is rejected only when encryption was expected
                // and header checking is on. Otherwise the whole file, including the four bytes
                // just read, is read as is from offset 0, with StreamSize set to its length.
                if (ExpectedEncryption != ELBERENStorageEncryption.None && CheckHeader)
                {
                    throw new ELBERENFileHeaderBrokenException("Expected Header does not match found File Header!");
                }
                if (IsXmlFile)
                {
                    readstream.Seek(0, SeekOrigin.Begin);
                    byte[] temp22 = new byte[6];
                    if (readstream.Read(temp22, 0, temp22.Length) == 6)
                    {
                        String help2 = null;
                        foreach (byte b in temp22)
                        {
                            help2 += ((char)b);
                        }
                        soap = help2.ToLower() == "<soap-";
                    }
                }
				readstream.Seek(0, SeekOrigin.Begin);
                StreamSize = readstream.Length;
			}

			return readstream;
		}

		/// <summary>
		/// Called on the first read. A downloaded URL already sits in BaseStream, so the chain is
		/// built on it. An existing file is opened read-only and wrapped. Otherwise
		/// FileNotFoundException is raised. The CanRead test passes here because VariableStream is
		/// still null.
		/// </summary>
		private void checkReadVariableStream ()
		{
            if (checkedstream) return;
            checkedstream = true;
            if (VariableStream == null && BaseStream != null)
            {
                VariableStream = CreateReadStream(BaseStream, Encryption);
            }
            else if (FileName != null && File.Exists(FileName))
            {
                if (VariableStream == null && CanRead)
                {
                    FileAccess access = TryFileAccess(FileName, FileAccess.Read);
                    BaseStream = new FileStream(FileName, FileMode.Open, access);
                    VariableStream = CreateReadStream(BaseStream, Encryption);
                }
            }
            else if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("File: " + FileName + " nicht gefunden!");
            }
			else if (!VariableStream.CanRead)
			{
				throw new InvalidOperationException ("VariableStream has been opened for write-operations and is used for read-operations!");
			}
		}	

		/// <summary>
		/// Opening with OpenOrCreate is followed by truncation in CreateWriteStream, so any
		/// existing content is replaced. UsedForWrite makes Dispose write the length into the
		/// header.
		/// </summary>
		private void checkWriteVariableStream ()
		{
            if (checkedstream) return;
            checkedstream = true;
			if (FileName != null)
			{
                if (VariableStream == null && CanWrite)
				{
					FileAccess access = TryFileAccess (FileName, FileAccess.ReadWrite);
					BaseStream = new FileStream (FileName, FileMode.OpenOrCreate, access);
					VariableStream = CreateWriteStream (BaseStream);
                    UsedForWrite = true;
                }
			}
			else if (!VariableStream.CanWrite)
			{
				throw new InvalidOperationException ("VariableStream has been opened for read-operations and is used for write-operations!");
			}
		}

		/// <summary>
		/// Demands a code-access FileIOPermission for reading, or for reading and writing. A denial
		/// is raised again as a SecurityException that names the file, and on success Read or
		/// ReadWrite is returned.
		/// </summary>
		private static FileAccess TryFileAccess (string filename, FileAccess access)
		{
			try
			{
				if (access == FileAccess.Read)
				{
					// Try reading...
					try
					{
						FileIOPermission fileReadPermission = new FileIOPermission(
							FileIOPermissionAccess.Read, filename);
						fileReadPermission.Demand();	
						access = FileAccess.Read;
					}
					catch (SecurityException) 
					{
						throw new SecurityException ("Kein Lesezugriff auf Datei " + filename);
					}
				}
				else
				{
					// Try writing...
					try
					{
						FileIOPermission fileWritePermission = new FileIOPermission(
							FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, filename);
						fileWritePermission.Demand();	
						access = FileAccess.ReadWrite;
					}
					catch (SecurityException) 
					{
						throw new SecurityException ("Kein Schreibzugriff auf Datei " + filename);
					}
				}
			}
			catch (IOException ioe)
			{
				throw ioe;
			}
			return access;
		}

		public ELBERENStream (string filename, ELBERENStorageEncryption encryption, bool checkheader)
		{
			FileName = filename;
            Encryption = encryption;
			CheckHeader = checkheader;
            if (filename.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
            {
                HttpWebResponse response = null;
                Stream stream = null;
                try
                {
                    response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(filename)).GetResponse();
                    stream = response.GetResponseStream();
                    MemoryStream ms = new MemoryStream();
                    stream.CopyTo(ms);
                    byte[] buffer = ms.ToArray();
                    BaseStream = new MemoryStream(buffer, false);
                    StreamSize = buffer.Length;
                    if (stream != null)
                    {
                        stream.Close();
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                }
                catch (Exception exception)
                {
                    throw exception;
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Loads an RSA key pair from AsymKeys.xml in the parent folder of RootPath, and reading
        /// RootPath creates that folder if needed. It returns null when the file is absent. Any
        /// read or parse failure becomes ELBERENWrongKeyException.
        /// </summary>
        private RSACryptoServiceProvider GetEncryptionProvider()
        {
            string FilePath = ELBERENEnvironment.RootPath + @"..\AsymKeys.xml";
            RSACryptoServiceProvider result = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    result = new RSACryptoServiceProvider();
                    StreamReader reader = new StreamReader(FilePath);
                    string Keys = reader.ReadToEnd();
                    reader.Close();
                    result.FromXmlString(Keys);
                }
                return result;
            }
            catch
            {
                throw new ELBERENWrongKeyException(FilePath + " kann nicht gelesen werden.");
            }
        }
    }
}
