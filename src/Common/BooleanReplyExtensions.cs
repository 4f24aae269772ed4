/*
 * Folds replies into one reply with the chosen flag, joining one per line the messages of every
 * reply carrying that flag.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CydaTec.Core.Common
{
    public static class BooleanReplyExtensions
    {
        public static BooleanReply MergeFalses(this IEnumerable<BooleanReply> responses)
        {
            return Merge(responses, false);
        }

        public static BooleanReply MergeTrues(this IEnumerable<BooleanReply> responses)
        {
            return Merge(responses, true);
        }

        private static BooleanReply Merge(this IEnumerable<BooleanReply> listResponse, bool toMergeBool)
        {
            if (listResponse == null)
            {
                // A null sequence gives null, not an empty reply.
                return null;
            }

            var sb = new StringBuilder();
            foreach (var response in listResponse)
            {
                if (response.Success == toMergeBool)
                {
                    // A line break is added before each matching message once text exists: "a"
                    // then "b" gives "a", new line, "b".
                    sb.Append(sb.Length > 0 ? Environment.NewLine + response.Message : response.Message);
                }
            }

            if (sb.Length > 0)
            {
                return BooleanReply.New(toMergeBool, sb.ToString());
            }

            // Null also means no reply matched, or all matching messages were empty.
            return null;
        }
    }
}
