// Stand-in for the online backup service: one SOAP request as it came over HTTP, and the answer to it.
using System;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

namespace ServiceStandIn.Soap
{
    public sealed class SoapCall
    {
        public SoapCall(string path, string contentType, string soapActionHeader, byte[] body)
        {
            Path = path ?? "/";
            ContentType = contentType ?? string.Empty;
            Body = body ?? new byte[0];
            // SOAP 1.2 carries the action in the content type; SOAP 1.1 in the SOAPAction header.
            IsSoap12 = ContentType.StartsWith("application/soap+xml", StringComparison.OrdinalIgnoreCase);
            var action = soapActionHeader;
            if (IsSoap12 || string.IsNullOrEmpty(action))
            {
                var m = Regex.Match(ContentType, "action\\s*=\\s*\"?([^\";]*)\"?", RegexOptions.IgnoreCase);
                if (m.Success)
                    action = m.Groups[1].Value;
            }
            // With WS-Addressing the action is a header of the envelope.
            if (string.IsNullOrWhiteSpace(action))
                action = AddressingAction(Body);
            Action = (action ?? string.Empty).Trim().Trim('"');
        }

        private static string AddressingAction(byte[] body)
        {
            try
            {
                using (var reader = XmlReader.Create(new MemoryStream(body)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType != XmlNodeType.Element)
                            continue;
                        if (reader.LocalName == "Body")
                            return null;
                        if (reader.LocalName == "Action" && reader.NamespaceURI.Contains("addressing"))
                            return reader.ReadElementContentAsString();
                    }
                }
            }
            catch (XmlException)
            {
            }
            return null;
        }

        public string Path { get; }
        public string ContentType { get; }
        public string Action { get; }
        public bool IsSoap12 { get; }
        public byte[] Body { get; }

        /// <summary>Last segment of the path, e.g. "ClientService.asmx", used when an action is served by several services.</summary>
        public string FileName
        {
            get
            {
                var p = Path.TrimEnd('/');
                var i = p.LastIndexOf('/');
                return i < 0 ? p : p.Substring(i + 1);
            }
        }
    }

    public sealed class SoapReply
    {
        public SoapReply(int statusCode, string contentType, byte[] body)
        {
            StatusCode = statusCode;
            ContentType = contentType;
            Body = body;
        }

        public int StatusCode { get; }
        public string ContentType { get; }
        public byte[] Body { get; }
    }
}
