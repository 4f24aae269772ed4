/*
 * The separators that the integer splitting helpers split on; each separator is its own flag, so
 * modes combine, such as Space | NewLine.
 */
using System;

namespace CydaTec.Core.Extensions
{
    [Flags]
    public enum SplitMode
    {
        Comma = 1,
        SemiColon = 2,
        Space = 4,
        NewLine = 8,
        CommaOrSemicolon = Comma | SemiColon
    }
}
