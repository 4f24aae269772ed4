/*
 * Value-type counterpart of the reply class, marked for DataContract serialization so its flag and
 * message travel as data members; implicit conversions give its flag or message.
 */
using System.Runtime.Serialization;

namespace CydaTec.Core.Common
{
    [DataContract]
    public struct BoolResponse
    {
        [DataMember]
        public bool Value { get; set; }
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// A default instance is already false with no message.
        /// </summary>
        public static BoolResponse True => new BoolResponse() { Value = true };
        public static BoolResponse False(string message = null) { return new BoolResponse() { Value = false, Message = message }; }

        public static BoolResponse New(bool response, string message = null) { return new BoolResponse() { Value = response, Message = message }; }

        public static implicit operator bool(BoolResponse response) { return response.Value; }
        public static implicit operator string(BoolResponse response) { return response.Message; }
    }

}
