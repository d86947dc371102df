// Stand-in for the online backup service: serves the ASMX (SOAP 1.1, XmlSerializer) calls. The operation is
// found by its SOAPAction on the project's own SoapHttpClientProtocol proxy classes, and its parameters and
// result are read and written with the XmlSerializer mappings that the proxy itself uses
// (XmlReflectionImporter.ImportMembersMapping over the method's parameters, wrapped or bare, with the
// request/response element names and namespaces of its [SoapDocumentMethod]).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Soap
{
    public sealed class AsmxOperation
    {
        internal AsmxOperation(Type proxyType, MethodInfo method, SoapDocumentMethodAttribute attr, string serviceNamespace, string defaultFileName)
        {
            ProxyType = proxyType;
            Method = method;
            Action = string.IsNullOrEmpty(attr.Action)
                ? (serviceNamespace.EndsWith("/") ? serviceNamespace + method.Name : serviceNamespace + "/" + method.Name)
                : attr.Action;
            RequestName = string.IsNullOrEmpty(attr.RequestElementName) ? method.Name : attr.RequestElementName;
            ResponseName = string.IsNullOrEmpty(attr.ResponseElementName) ? method.Name + "Response" : attr.ResponseElementName;
            RequestNamespace = string.IsNullOrEmpty(attr.RequestNamespace) ? serviceNamespace : attr.RequestNamespace;
            ResponseNamespace = string.IsNullOrEmpty(attr.ResponseNamespace) ? serviceNamespace : attr.ResponseNamespace;
            Wrapped = attr.ParameterStyle != SoapParameterStyle.Bare;
            OneWay = attr.OneWay;
            DefaultFileName = defaultFileName;
        }

        public Type ProxyType { get; }
        public MethodInfo Method { get; }
        public string Action { get; }
        public string RequestName { get; }
        public string RequestNamespace { get; }
        public string ResponseName { get; }
        public string ResponseNamespace { get; }
        public bool Wrapped { get; }
        public bool OneWay { get; }
        public string DefaultFileName { get; }

        internal XmlSerializer RequestSerializer;
        internal XmlSerializer ResponseSerializer;

        public override string ToString() => ProxyType.Name + "." + Method.Name;
    }

    public sealed class AsmxDispatcher
    {
        public const string Soap11Namespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly Dictionary<string, List<AsmxOperation>> _byAction = new Dictionary<string, List<AsmxOperation>>(StringComparer.Ordinal);
        private readonly Dictionary<Type, XmlReflectionImporter> _importers = new Dictionary<Type, XmlReflectionImporter>();
        private readonly OperationHandlers _handlers;
        private readonly StandInLog _log;

        public AsmxDispatcher(IEnumerable<Type> proxyTypes, OperationHandlers handlers, StandInLog log)
        {
            _handlers = handlers;
            _log = log;
            foreach (var type in proxyTypes)
                AddProxy(type);
        }

        public static IEnumerable<Type> ProxyTypesIn(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => t.IsClass && !t.IsAbstract && typeof(SoapHttpClientProtocol).IsAssignableFrom(t));
        }

        public IEnumerable<AsmxOperation> Operations => _byAction.Values.SelectMany(l => l);

        private void AddProxy(Type type)
        {
            var bindings = type.GetCustomAttributes(typeof(WebServiceBindingAttribute), true).Cast<WebServiceBindingAttribute>().ToList();
            var service = type.GetCustomAttributes(typeof(WebServiceAttribute), true).Cast<WebServiceAttribute>().FirstOrDefault();
            var defaultFileName = DefaultFileName(type);
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var attr = (SoapDocumentMethodAttribute)method.GetCustomAttributes(typeof(SoapDocumentMethodAttribute), true).FirstOrDefault();
                if (attr == null)
                    continue;
                var binding = bindings.FirstOrDefault(b => !string.IsNullOrEmpty(attr.Binding) && b.Name == attr.Binding) ?? bindings.FirstOrDefault();
                var ns = binding?.Namespace ?? service?.Namespace ?? "http://tempuri.org/";
                var op = new AsmxOperation(type, method, attr, ns, defaultFileName);
                if (!_byAction.TryGetValue(op.Action, out var list))
                    _byAction[op.Action] = list = new List<AsmxOperation>();
                list.Add(op);
            }
        }

        /// <summary>The file name of the proxy's default URL (e.g. "wsprotect.asmx"), to tell services apart.</summary>
        private static string DefaultFileName(Type type)
        {
            try
            {
                if (type.GetConstructor(Type.EmptyTypes) == null)
                    return null;
                using (var proxy = (SoapHttpClientProtocol)Activator.CreateInstance(type))
                {
                    var url = proxy.Url;
                    return string.IsNullOrEmpty(url) ? null : new Uri(url).Segments.Last().Trim('/');
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Operations are matched by SOAPAction across all proxies. The request path only breaks
        /// ties between several operations that share one action: first by the proxy's default file
        /// name, then by the first operation with a handler, then by the first in the list. An
        /// ASP.NET ASMX service instead looks for the operation only within the .asmx file that the
        /// URL names.
        /// </summary>
        public AsmxOperation Find(SoapCall call)
        {
            if (!_byAction.TryGetValue(call.Action, out var list))
                return null;
            if (list.Count == 1)
                return list[0];
            return list.FirstOrDefault(o => string.Equals(o.DefaultFileName, call.FileName, StringComparison.OrdinalIgnoreCase))
                   ?? list.FirstOrDefault(o => _handlers.TryFind(o.Method, out _, out _))
                   ?? list[0];
        }

        public SoapReply Serve(AsmxOperation op, SoapCall call)
        {
            try
            {
                EnsureSerializers(op);
                var parameters = op.Method.GetParameters();
                var args = new object[parameters.Length];

                object[] inValues;
                using (var reader = XmlReader.Create(new MemoryStream(call.Body), new XmlReaderSettings { IgnoreWhitespace = true }))
                {
                    reader.MoveToContent();
                    var envNs = reader.NamespaceURI;
                    reader.ReadStartElement("Envelope", envNs);
                    reader.MoveToContent();
                    // A SOAP Header is skipped unread, so no header value reaches the handler,
                    // where an ASP.NET ASMX service would bind headers to the method's SoapHeader
                    // members.
                    if (reader.LocalName == "Header" && reader.NamespaceURI == envNs)
                    {
                        reader.Skip();
                        reader.MoveToContent();
                    }
                    reader.ReadStartElement("Body", envNs);
                    reader.MoveToContent();
                    inValues = (object[])op.RequestSerializer.Deserialize(reader);
                }
                int k = 0;
                for (int i = 0; i < parameters.Length; i++)
                    if (!parameters[i].IsOut)
                        args[i] = inValues != null && k < inValues.Length ? inValues[k++] : null;

                // A method that a proxy declares but no handler serves is answered with a SOAP
                // fault, where the service the proxy was made for would run it.
                if (!_handlers.TryFind(op.Method, out var target, out var handlerMethod))
                    throw new NotSupportedException("The service stand-in does not serve " + op + " yet.");

                var result = OperationHandlers.Invoke(target, handlerMethod, args);

                var outValues = new List<object>();
                if (op.Method.ReturnType != typeof(void))
                    outValues.Add(result);
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].IsOut || parameters[i].ParameterType.IsByRef)
                        outValues.Add(args[i]);

                // OneWay is recorded but not checked, so a one-way operation still gets a full
                // response envelope with status 200, where ASP.NET answers a one-way call with 202
                // and no body.
                return new SoapReply(200, "text/xml; charset=utf-8", WriteEnvelope(w => op.ResponseSerializer.Serialize(w, outValues.ToArray())));
            }
            catch (Exception ex)
            {
                _log.Info("ASMX {0} failed: {1}", op, StandInLog.Describe(ex));
                return Fault(ex.Message);
            }
        }

        public static SoapReply Fault(string message)
        {
            return new SoapReply(500, "text/xml; charset=utf-8", WriteEnvelope(w =>
            {
                w.WriteStartElement("soap", "Fault", Soap11Namespace);
                w.WriteElementString("faultcode", "soap:Server");
                w.WriteElementString("faultstring", message);
                w.WriteStartElement("detail");
                w.WriteEndElement();
                w.WriteEndElement();
            }));
        }

        private static byte[] WriteEnvelope(Action<XmlWriter> writeBody)
        {
            var stream = new MemoryStream();
            using (var w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", Soap11Namespace);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", Soap11Namespace);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return stream.ToArray();
        }

        private void EnsureSerializers(AsmxOperation op)
        {
            lock (_importers)
            {
                if (op.RequestSerializer != null)
                    return;
                if (!_importers.TryGetValue(op.ProxyType, out var importer))
                {
                    importer = new XmlReflectionImporter();
                    importer.IncludeTypes(op.ProxyType);
                    _importers[op.ProxyType] = importer;
                }
                importer.IncludeTypes(op.Method);

                var parameters = op.Method.GetParameters();
                var inMembers = parameters.Where(p => !p.IsOut).Select(p => Member(p.Name, p.ParameterType, p, false)).ToList();
                var outMembers = new List<XmlReflectionMember>();
                if (op.Method.ReturnType != typeof(void))
                    outMembers.Add(Member(op.Method.Name + "Result", op.Method.ReturnType, op.Method.ReturnTypeCustomAttributes, true));
                outMembers.AddRange(parameters.Where(p => p.IsOut || p.ParameterType.IsByRef).Select(p => Member(p.Name, p.ParameterType, p, false)));

                var request = importer.ImportMembersMapping(op.RequestName, op.RequestNamespace, inMembers.ToArray(), op.Wrapped);
                var response = importer.ImportMembersMapping(op.ResponseName, op.ResponseNamespace, outMembers.ToArray(), op.Wrapped);
                // One serializer per mapping: Mono's FromMappings fails on two mappings that share a member type.
                op.ResponseSerializer = XmlSerializer.FromMappings(new XmlMapping[] { response })[0];
                op.RequestSerializer = XmlSerializer.FromMappings(new XmlMapping[] { request })[0];
            }
        }

        private static XmlReflectionMember Member(string name, Type type, ICustomAttributeProvider attributes, bool isReturn)
        {
            return new XmlReflectionMember
            {
                MemberName = name,
                MemberType = type.IsByRef ? type.GetElementType() : type,
                IsReturnValue = isReturn,
                XmlAttributes = new XmlAttributes(attributes),
                SoapAttributes = new SoapAttributes(attributes)
            };
        }
    }
}
