/*
 * Folds responses into one response with the chosen flag, joining one per line the messages of
 * every response carrying that flag.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CydaTec.Core.Common
{
    public static class BoolResponseExtensions
    {
        /// <summary>
        /// Nullable so that nothing merged can be reported.
        /// </summary>
        public static BoolResponse? MergeFalses(this IEnumerable<BoolResponse> responses)
        {
            return Merge(responses, false);
        }

        public static BoolResponse? MergeTrues(this IEnumerable<BoolResponse> responses)
        {
            return Merge(responses, true);
        }


        private static BoolResponse? Merge(this IEnumerable<BoolResponse> lst, bool toMergeBool)
        {
            if (lst != null)
            {
                var sb = new StringBuilder();
                foreach (var response in lst)
                {
                    if (response.Value == toMergeBool)
                    {
                        // A line break precedes every matching message after text has started,
                        // even an empty one.
                        sb.Append(sb.Length > 0 ? Environment.NewLine + response.Message : response.Message);
                    }
                }

                if (sb.Length > 0)
                {
                    return BoolResponse.New(toMergeBool, sb.ToString());
                }
            }

            // Null for a null sequence, or when no matching response had a message.
            return null;
        }

    }
}
