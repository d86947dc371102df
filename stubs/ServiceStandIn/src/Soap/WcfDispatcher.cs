// Stand-in for the online backup service: serves the WCF calls (SOAP 1.2 application/soap+xml, or SOAP 1.1
// with a WCF contract). The operation is found by its Action on the project's own [ServiceContract]
// interfaces; the message is read and written with System.ServiceModel's message classes, the body the
// way WCF's DataContract formatter lays it out (wrapper element named after the operation, one element per
// parameter, <Op>Response with <Op>Result and the out parameters), each part with DataContractSerializer
// (or XmlSerializer for an operation marked [XmlSerializerFormat]).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Soap
{
    public sealed class WcfOperation
    {
        internal WcfOperation(ContractDescription contract, OperationDescription operation)
        {
            Contract = contract;
            Operation = operation;
            Method = operation.SyncMethod;
            Request = operation.Messages.First(m => m.Direction == MessageDirection.Input);
            Reply = operation.Messages.FirstOrDefault(m => m.Direction == MessageDirection.Output);
            // Only an attribute on the method counts here; WCF also applies an
            // [XmlSerializerFormat] placed on the contract interface to every operation of that
            // contract, and those operations would be read here with DataContractSerializer
            // instead.
            UsesXmlSerializer = Method.GetCustomAttributes(typeof(XmlSerializerFormatAttribute), false).Any();
        }

        public ContractDescription Contract { get; }
        public OperationDescription Operation { get; }
        public MethodInfo Method { get; }
        public MessageDescription Request { get; }
        public MessageDescription Reply { get; }
        public bool UsesXmlSerializer { get; }
        public string Action => Request.Action;

        internal readonly Dictionary<MessagePartDescription, XmlObjectSerializer> PartSerializers = new Dictionary<MessagePartDescription, XmlObjectSerializer>();
        internal XmlSerializer RequestXmlSerializer;
        internal XmlSerializer ReplyXmlSerializer;

        public override string ToString() => Contract.Name + "." + Operation.Name;
    }

    public sealed class WcfDispatcher
    {
        private const string AddressingNamespace = "http://www.w3.org/2005/08/addressing";

        private readonly Dictionary<string, List<WcfOperation>> _byAction = new Dictionary<string, List<WcfOperation>>(StringComparer.Ordinal);
        private readonly OperationHandlers _handlers;
        private readonly StandInLog _log;

        public WcfDispatcher(IEnumerable<Type> contracts, OperationHandlers handlers, StandInLog log)
        {
            _handlers = handlers;
            _log = log;
            foreach (var type in contracts)
            {
                ContractDescription contract;
                try
                {
                    contract = ContractDescription.GetContract(type);
                }
                catch (Exception ex)
                {
                    log.Info("WCF contract {0} skipped: {1}", type.FullName, ex.Message);
                    continue;
                }
                foreach (var od in contract.Operations)
                {
                    // Operations declared only in the asynchronous pattern (Begin/End or Task)
                    // have no synchronous method and are not served here; WCF dispatches those as
                    // well.
                    if (od.SyncMethod == null)
                        continue;
                    var op = new WcfOperation(contract, od);
                    if (!_byAction.TryGetValue(op.Action, out var list))
                        _byAction[op.Action] = list = new List<WcfOperation>();
                    list.Add(op);
                }
            }
        }

        public static IEnumerable<Type> ContractsIn(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => t.IsInterface && !t.IsGenericTypeDefinition && t.GetCustomAttributes(typeof(ServiceContractAttribute), false).Any());
        }

        public IEnumerable<WcfOperation> Operations => _byAction.Values.SelectMany(l => l);

        public WcfOperation Find(SoapCall call)
        {
            if (!_byAction.TryGetValue(call.Action, out var list))
                return null;
            return list.FirstOrDefault(o => _handlers.TryFind(o.Method, out _, out _)) ?? list[0];
        }

        public SoapReply Serve(WcfOperation op, SoapCall call)
        {
            var version = VersionOf(call);
            var encoder = new TextMessageEncodingBindingElement(version, Encoding.UTF8).CreateMessageEncoderFactory().Encoder;
            Message request = null;
            try
            {
                request = encoder.ReadMessage(new MemoryStream(call.Body), int.MaxValue, call.ContentType);
                var parameters = op.Method.GetParameters();
                var args = new object[parameters.Length];
                var inParts = ReadParts(op, op.Request, request);
                int k = 0;
                for (int i = 0; i < parameters.Length; i++)
                    if (!parameters[i].IsOut)
                        args[i] = inParts != null && k < inParts.Length ? inParts[k++] : null;

                // Where WCF would call the service implementation, an operation without a handler
                // here ends in the catch below and is answered with a fault carrying this text.
                if (!_handlers.TryFind(op.Method, out var target, out var handlerMethod))
                    throw new NotSupportedException("The service stand-in does not serve " + op + " yet.");

                var result = OperationHandlers.Invoke(target, handlerMethod, args);
                if (op.Operation.IsOneWay || op.Reply == null)
                    return new SoapReply(202, null, new byte[0]);

                var replyParts = new List<object>();
                if (HasReturnValue(op.Reply.Body))
                    replyParts.Add(result);
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].IsOut || parameters[i].ParameterType.IsByRef)
                        replyParts.Add(args[i]);

                var action = version.Addressing == AddressingVersion.None ? null : op.Reply.Action;
                var reply = Message.CreateMessage(version, action, new PartsBodyWriter(this, op, op.Reply, replyParts.ToArray()));
                if (version.Addressing != AddressingVersion.None && request.Headers.MessageId != null)
                    reply.Headers.RelatesTo = request.Headers.MessageId;
                return Write(encoder, reply, 200);
            }
            catch (Exception ex)
            {
                _log.Info("WCF {0} failed: {1}", op, StandInLog.Describe(ex));
                // The fault reason is the exception's own message; WCF sends that only when
                // exception details in faults are turned on, and otherwise gives a generic
                // internal-error reason.
                return Fault(call, ex.Message);
            }
        }

        public static SoapReply Fault(SoapCall call, string message)
        {
            var version = VersionOf(call);
            var encoder = new TextMessageEncodingBindingElement(version, Encoding.UTF8).CreateMessageEncoderFactory().Encoder;
            var code = version.Envelope == EnvelopeVersion.Soap11 ? new FaultCode("Server") : FaultCode.CreateReceiverFaultCode("InternalServiceFault", "http://schemas.microsoft.com/net/2005/12/windowscommunicationfoundation/dispatcher");
            var fault = MessageFault.CreateFault(code, new FaultReason(message));
            var action = version.Addressing == AddressingVersion.None ? null : AddressingNamespace + "/soap/fault";
            return Write(encoder, Message.CreateMessage(version, fault, action), 500);
        }

        private static MessageVersion VersionOf(SoapCall call)
        {
            // The message version is guessed for each request from whether the addressing
            // namespace appears in the first 4096 bytes of the body, whereas a WCF endpoint has
            // one version fixed by its binding.
            var addressing = Encoding.UTF8.GetString(call.Body, 0, Math.Min(call.Body.Length, 4096)).Contains(AddressingNamespace);
            if (call.IsSoap12)
                return addressing ? MessageVersion.Soap12WSAddressing10 : MessageVersion.Soap12;
            return addressing ? MessageVersion.Soap11WSAddressing10 : MessageVersion.Soap11;
        }

        private static SoapReply Write(MessageEncoder encoder, Message message, int status)
        {
            var stream = new MemoryStream();
            encoder.WriteMessage(message, stream);
            return new SoapReply(status, encoder.ContentType, stream.ToArray());
        }

        private static bool HasReturnValue(MessageBodyDescription body)
            => body.ReturnValue != null && body.ReturnValue.Type != typeof(void);

        /// <summary>The values of the message's parts in the order of the body description: the return value first, if any.</summary>
        private object[] ReadParts(WcfOperation op, MessageDescription md, Message message)
        {
            if (message.IsEmpty)
                return null;
            var reader = message.GetReaderAtBodyContents();
            object[] parts;
            if (op.UsesXmlSerializer)
            {
                parts = (object[])XmlSerializerFor(op, md).Deserialize(reader);
            }
            else
            {
                int offset = HasReturnValue(md.Body) ? 1 : 0;
                parts = new object[md.Body.Parts.Count + offset];
                if (md.Body.WrapperName != null)
                    reader.ReadStartElement(md.Body.WrapperName, md.Body.WrapperNamespace);
                for (reader.MoveToContent(); reader.NodeType == XmlNodeType.Element; reader.MoveToContent())
                {
                    var rv = md.Body.ReturnValue;
                    var part = md.Body.Parts.FirstOrDefault(p => p.Name == reader.LocalName && p.Namespace == reader.NamespaceURI);
                    if (rv != null && offset == 1 && rv.Name == reader.LocalName && rv.Namespace == reader.NamespaceURI)
                        parts[0] = SerializerFor(op, rv).ReadObject(reader);
                    else if (part != null)
                        parts[part.Index + offset] = SerializerFor(op, part).ReadObject(reader);
                    else
                        reader.Skip();
                }
            }
            if (md.MessageType == null)
                return parts;
            // A [MessageContract] operation takes one message object built from its parts.
            var messageObject = Activator.CreateInstance(md.MessageType, true);
            // Only body members are filled in; [MessageHeader] members of the message contract
            // keep their defaults, whereas WCF reads them from the SOAP headers.
            int shift = HasReturnValue(md.Body) ? 1 : 0;
            foreach (var p in md.Body.Parts)
            {
                if (p.MemberInfo is FieldInfo f) f.SetValue(messageObject, parts[p.Index + shift]);
                else if (p.MemberInfo is PropertyInfo pi) pi.SetValue(messageObject, parts[p.Index + shift], null);
            }
            return new[] { messageObject };
        }

        private XmlObjectSerializer SerializerFor(WcfOperation op, MessagePartDescription part)
        {
            lock (op.PartSerializers)
            {
                if (!op.PartSerializers.TryGetValue(part, out var s))
                    op.PartSerializers[part] = s = new DataContractSerializer(part.Type, part.Name, part.Namespace, op.Operation.KnownTypes);
                return s;
            }
        }

        private XmlSerializer XmlSerializerFor(WcfOperation op, MessageDescription md)
        {
            lock (op.PartSerializers)
            {
                if (op.RequestXmlSerializer == null)
                {
                    var importer = new XmlReflectionImporter();
                    foreach (var t in op.Operation.KnownTypes)
                        importer.IncludeType(t);
                    var mappings = new[] { op.Request, op.Reply }.Where(m => m != null).Select(m =>
                    {
                        var members = new List<XmlReflectionMember>();
                        if (HasReturnValue(m.Body))
                            members.Add(new XmlReflectionMember { MemberName = m.Body.ReturnValue.Name, MemberType = m.Body.ReturnValue.Type, IsReturnValue = true });
                        members.AddRange(m.Body.Parts.Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.Type }));
                        return (XmlMapping)importer.ImportMembersMapping(m.Body.WrapperName, m.Body.WrapperNamespace, members.ToArray(), true);
                    }).ToArray();
                    op.ReplyXmlSerializer = mappings.Length > 1 ? XmlSerializer.FromMappings(new[] { mappings[1] })[0] : null;
                    op.RequestXmlSerializer = XmlSerializer.FromMappings(new[] { mappings[0] })[0];
                }
                return md == op.Request ? op.RequestXmlSerializer : op.ReplyXmlSerializer;
            }
        }

        private sealed class PartsBodyWriter : BodyWriter
        {
            private readonly WcfDispatcher _owner;
            private readonly WcfOperation _op;
            private readonly MessageDescription _md;
            private readonly object[] _parts;

            public PartsBodyWriter(WcfDispatcher owner, WcfOperation op, MessageDescription md, object[] parts) : base(true)
            {
                _owner = owner;
                _op = op;
                _md = md;
                _parts = parts;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                var body = _md.Body;
                var parts = _parts;
                if (_md.MessageType != null)
                {
                    // A [MessageContract] reply: its parts come from the returned message object.
                    var messageObject = parts.Length > 0 ? parts[0] : null;
                    // Only body members are written, so [MessageHeader] members of the returned
                    // object never reach the reply headers as they would in WCF.
                    parts = body.Parts.Select(p => p.MemberInfo is FieldInfo f ? f.GetValue(messageObject)
                        : ((PropertyInfo)p.MemberInfo).GetValue(messageObject, null)).ToArray();
                }
                if (_op.UsesXmlSerializer)
                {
                    _owner.XmlSerializerFor(_op, _md).Serialize(writer, parts);
                    return;
                }
                int offset = HasReturnValue(body) && _md.MessageType == null ? 1 : 0;
                if (body.WrapperName != null)
                    writer.WriteStartElement(body.WrapperName, body.WrapperNamespace);
                if (offset == 1)
                    _owner.SerializerFor(_op, body.ReturnValue).WriteObject(writer, parts[0]);
                foreach (var part in body.Parts)
                    _owner.SerializerFor(_op, part).WriteObject(writer, parts[part.Index + offset]);
                if (body.WrapperName != null)
                    writer.WriteEndElement();
            }
        }
    }
}
