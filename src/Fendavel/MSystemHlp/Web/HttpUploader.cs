using System;
using System.IO;
using System.Net;
using System.Text;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>Uploads a file as an HTML form would (multipart/form-data POST).</summary>
    public class HttpUploader
    {
        /// <summary>
        /// Posts the file as form field fileFieldName (default "file") together with the fields of
        /// formData ("name=value&amp;name2=value2") to url and returns the response body. Throws
        /// WebException when the server cannot be reached or answers with an error.
        /// </summary>
        public string UploadFile(string filePath, string url, string fileFieldName, string formData)
        {
            string boundary = "----------" + Guid.NewGuid().ToString("N");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.KeepAlive = false;
            request.Proxy = null;
            request.Timeout = 300000;
            request.ReadWriteTimeout = 300000;

            using (MemoryStream body = new MemoryStream())
            {
                Encoding ascii = Encoding.UTF8;
                if (!string.IsNullOrEmpty(formData))
                {
                    foreach (string pair in formData.Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        string name = eq < 0 ? pair : pair.Substring(0, eq);
                        string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                        Write(body, ascii, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + value + "\r\n");
                    }
                }
                Write(body, ascii, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + (fileFieldName ?? "file")
                    + "\"; filename=\"" + Path.GetFileName(filePath) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                using (FileStream file = File.OpenRead(filePath))
                {
                    file.CopyTo(body);
                }
                Write(body, ascii, "\r\n--" + boundary + "--\r\n");

                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    body.Position = 0;
                    body.CopyTo(stream);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Write(Stream stream, Encoding encoding, string text)
        {
            byte[] bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
