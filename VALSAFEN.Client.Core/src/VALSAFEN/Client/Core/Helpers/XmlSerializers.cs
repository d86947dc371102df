using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace VALSAFEN.Client.Core.Helpers
{
    /// <summary>
    /// One XmlSerializer per type for the process: each new serializer builds code for its type, so
    /// they are made once and shared (they are thread-safe for Serialize and Deserialize).
    /// </summary>
    public static class XmlSerializers
    {
        static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static XmlSerializer Get(Type type) => serializers.GetOrAdd(type, t => new XmlSerializer(t));
    }
}
