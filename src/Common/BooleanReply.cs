/*
 * Carries a success flag and optional message; implicit conversions let a reply stand in directly
 * as a bool or as its message text.
 */
namespace CydaTec.Core.Common
{
    public class BooleanReply
    {
        public bool Success { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so changing one never affects the next.
        /// </summary>
        public static BooleanReply True => new BooleanReply() { Success = true };
        public static BooleanReply False(string message = null) { return new BooleanReply() { Success = false, Message = message }; }

        public static BooleanReply New(bool response, string message = null) { return new BooleanReply() { Success = response, Message = message }; }

        public static implicit operator bool(BooleanReply response)
        {
            return response.Success;
        }
        public static implicit operator string(BooleanReply response)
        {
            return response.Message;
        }
    }
}
