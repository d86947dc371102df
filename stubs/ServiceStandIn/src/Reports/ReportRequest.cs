// Stand-in for the online backup service: reads the XML bodies (DataContractSerializer) that the program posts
// to the e-mail and central management servers, by element name, and finds the account they name.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using ServiceStandIn.Accounts;

namespace ServiceStandIn.Reports
{
    internal sealed class ReportRequest
    {
        private ReportRequest(XElement root, byte[] body)
        {
            Root = root;
            Body = body;
        }

        public XElement Root { get; }
        public byte[] Body { get; }

        public string Value(string name) => Element(name)?.Value;

        public string[] Values(string name) => Element(name)?.Elements().Select(e => e.Value).ToArray() ?? new string[0];

        private XElement Element(string name)
        {
            var e = Root.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null || (string)e.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")) == "true" ? null : e;
        }

        public static ReportRequest Read(HttpListenerRequest request)
        {
            var buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            var body = buffer.ToArray();
            try
            {
                return new ReportRequest(XDocument.Parse(Encoding.UTF8.GetString(body)).Root, body);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        /// <summary>A folder under the account's own folder, made when missing.</summary>
        public static string AccountSubfolder(DataFolder data, string login, string name)
        {
            var folder = Path.Combine(data.AccountFolder(login), name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A new file name: UTC time, a counter against clashes, and the suffix.</summary>
        public static string NewFile(string folder, string suffix)
        {
            var stamp = DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff");
            for (var n = 1; ; n++)
            {
                var path = Path.Combine(folder, stamp + "-" + n + suffix);
                if (!File.Exists(path))
                    return path;
            }
        }

        public static void Answer(HttpListenerResponse response, int status, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
