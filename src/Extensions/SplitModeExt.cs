/*
 * Maps a SplitMode flag value to the separator strings passed to string.Split by the
 * integer-splitting helpers. Each flag is tested on its own, so a combined value yields several
 * separators, always in the order comma, semicolon, space, new line.
 */
using System;
using System.Collections.Generic;

namespace CydaTec.Core.Extensions
{
    public static class SplitModeExt
    {
        public static string[] GetSplitSeparators(this SplitMode mode)
        {
            var separators = new List<string>();

            if (mode.HasFlag(SplitMode.Comma))
            {
                separators.Add(",");
            }

            if (mode.HasFlag(SplitMode.SemiColon))
            {
                separators.Add(";");
            }
     
            if (mode.HasFlag(SplitMode.Space))
            {
                separators.Add(" ");
            }

            if (mode.HasFlag(SplitMode.NewLine))
            {
                separators.Add(Environment.NewLine);
            }

            return separators.ToArray();
        }
    }
}
