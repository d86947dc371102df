using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Shared
{
    /// <summary>
    /// Outcome of a service call: Result is true on success; Code tells why it failed and
    /// Message carries the server's text.
    /// </summary>
    [DataContract]
    public class MethodResult
    {
        [DataMember]
        public ResultCode Code { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool Result { get; set; }
    }
}
