/*
 * Builds a "WIFI:" text payload describing a wireless network and renders it as a QR code using
 * ZXing. GenerateCodedWifiData produces the text, GenerateBitmap4Code draws it as a GDI+ bitmap,
 * and GenerateCode converts that bitmap to a WPF BitmapSource.
 */
using System;
using System.Text;

using ZXing;
using ZXing.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;


namespace BELVOLIA.Shared
{
    class ZXing_QRCode_Adapter
    {
        public enum WifiCodingType
        {
            WPA,
            WEP,
            none
        }

        public ZXing_QRCode_Adapter()
        {
        }

        /// <summary>
        /// Coding for one-click-login:
        /// <syntax>WIFI:S:<SSID>;T:<WPA|WEP|-(none)>;P:<PASSWORD>;H:<true|false|->;;</syntax>
        /// </summary>
        public static string GenerateCodedWifiData(string ssid, string pass, WifiCodingType type, bool? hidden)
        {
            // Fields are written in the order S, P, T, H, and values are inserted unchanged.
            // Example: "Net", "abc", WPA, false gives "WIFI:S:Net;P:abc;T:WPA;H:False;".
            StringBuilder sb = new StringBuilder("WIFI:");

            sb.AppendFormat("S:{0};", ssid);
            // A null or empty password omits the P field entirely.
            if (!String.IsNullOrEmpty(pass))
	            sb.AppendFormat("P:{0};", pass);

            switch (type)
            {
                case WifiCodingType.WPA:
                case WifiCodingType.WEP:
                    // The enum name supplies the literal "WPA" or "WEP".
                    sb.AppendFormat("T:{0};", type.ToString());
                    break;

                case WifiCodingType.none:
                    sb.AppendFormat("T:-;");
                    break;
            }

            // A null hidden flag omits H; bool.ToString writes "True" or "False" with a capital
            // letter.
            if (hidden.HasValue)
                sb.AppendFormat("H:{0};", hidden.Value.ToString());

            return sb.ToString();
        }


        public static Bitmap GenerateBitmap4Code(double width, double height, string codedWifiData)
        {
            var barcodeWriter = new BarcodeWriter();
            barcodeWriter.Format = BarcodeFormat.QR_CODE;
            // Sizes are truncated by the int cast, so 120.9 becomes 120, and margin 0 leaves no
            // quiet zone around the code.
            barcodeWriter.Options = new EncodingOptions
            {
                Height = (int)height,
                Width = (int)width,
                Margin = 0
            };

            return barcodeWriter.Write(codedWifiData);
        }


        public static BitmapSource GenerateCode(double width, double height, string codedWifiData)
        {
            return BitmapConversion.ToWpfBitmap(GenerateBitmap4Code(width, height, codedWifiData));
        }
    } // class ZXing_QRCode_Adapter
} // namespace BELVOLIA.Shared
