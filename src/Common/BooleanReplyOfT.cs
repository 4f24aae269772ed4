/*
 * Adds a typed result to the reply; factories return the typed class, so a result can accompany
 * success or failure.
 */
namespace CydaTec.Core.Common
{
    public class BooleanReply<T> : BooleanReply
    {
        public T Result { get; set; }
        public BooleanReply() { }

        /// <summary>
        /// Copies only the flag and message; Result keeps its default value.
        /// </summary>
        public BooleanReply(BooleanReply reply)
        {
            this.Success = reply.Success;
            this.Message = reply.Message;
        }

        /// <summary>
        /// Hides the base New so the typed reply is returned.
        /// </summary>
        public static new BooleanReply<T> New(bool response, string message = null, T result = default) { return new BooleanReply<T>() { Success = response, Message = message, Result = result }; }
        public static BooleanReply<T> True(T result) { return new BooleanReply<T>() { Success = true, Result = result }; }
        public static BooleanReply<T> False(string message = null, T result = default) { return new BooleanReply<T>() { Success = false, Message = message, Result = result }; }
    }
}
