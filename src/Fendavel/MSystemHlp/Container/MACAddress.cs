using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Fendavel.MSystemHlp.Container
{
    /// <summary>
    /// A hardware (MAC) address as its bytes, usually 6. Sent between the service and the program in
    /// the CMIOB_* data contracts, compared by value, written as "00:1A:2B:3C:4D:5E".
    /// </summary>
    [DataContract]
    public class MACAddress : IEquatable<MACAddress>
    {
        /// <summary>The all-zero address that stands for "no address known".</summary>
        public static readonly MACAddress Null = new MACAddress(new byte[6]);

        public MACAddress()
        {
        }

        public MACAddress(byte[] mac)
        {
            MAC = mac;
        }

        [DataMember]
        public byte[] MAC { get; set; }

        /// <summary>True when no address is held or all its bytes are zero.</summary>
        public bool IsNull()
        {
            if (MAC == null)
                return true;
            foreach (byte b in MAC)
            {
                if (b != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads an address written with ':' or '-' between the bytes, or as hex digits without a
        /// separator. Throws ArgumentException when the text is no address.
        /// </summary>
        public static MACAddress Parse(string mac)
        {
            if (mac != null && mac.IndexOf(':') < 0 && mac.IndexOf('-') >= 0)
                return Parse(mac, '-');
            return Parse(mac, ':');
        }

        /// <summary>
        /// Reads an address whose bytes are separated by separator ("0:1a:2B:..." with one or two hex
        /// digits each), or 12 hex digits without a separator. Throws ArgumentException when the text
        /// is no address.
        /// </summary>
        public static MACAddress Parse(string mac, char separator)
        {
            if (mac == null)
                throw new ArgumentNullException(nameof(mac));
            string text = mac.Trim();
            string[] parts;
            if (text.IndexOf(separator) >= 0)
            {
                parts = text.Split(separator);
            }
            else
            {
                if (text.Length != 12)
                    throw new ArgumentException("Not a MAC address: " + mac, nameof(mac));
                parts = new string[6];
                for (int i = 0; i < 6; i++)
                    parts[i] = text.Substring(i * 2, 2);
            }
            if (parts.Length != 6)
                throw new ArgumentException("Not a MAC address: " + mac, nameof(mac));
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                if (parts[i].Length < 1 || parts[i].Length > 2
                    || !byte.TryParse(parts[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    throw new ArgumentException("Not a MAC address: " + mac, nameof(mac));
                }
            }
            return new MACAddress(bytes);
        }

        public override string ToString()
        {
            if (MAC == null)
                return Null.ToString();
            StringBuilder sb = new StringBuilder(MAC.Length * 3);
            for (int i = 0; i < MAC.Length; i++)
            {
                if (i > 0)
                    sb.Append(':');
                sb.Append(MAC[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        public bool Equals(MACAddress other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (IsNull() || other.IsNull())
                return IsNull() && other.IsNull();
            if (MAC.Length != other.MAC.Length)
                return false;
            for (int i = 0; i < MAC.Length; i++)
            {
                if (MAC[i] != other.MAC[i])
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MACAddress);
        }

        public override int GetHashCode()
        {
            if (IsNull())
                return 0;
            int hash = 17;
            foreach (byte b in MAC)
                hash = hash * 31 + b;
            return hash;
        }

        public static bool operator ==(MACAddress a, MACAddress b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(MACAddress a, MACAddress b)
        {
            return !(a == b);
        }
    }
}
