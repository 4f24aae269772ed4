/*
 * Runs a few of the library's helpers on the text given on the command line; with two or more
 * words it also gives the edit distances between the first two.
 */
using System;
using CydaTec.Core;
using CydaTec.Core.Extensions;

namespace CydaTec.Core.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- TEXT [TEXT ...]");
                return 1;
            }

            var text = string.Join(" ", args);
            Console.WriteLine($"wordified:        {text.Wordify()}");
            Console.WriteLine($"snake case:       {text.ToSnakeCase()}");
            Console.WriteLine($"no accents:       {text.RemoveDiacritics()}");
            Console.WriteLine($"integers:         {string.Join(", ", text.SplitIntoIntegers(SplitMode.CommaOrSemicolon | SplitMode.Space))}");
            Console.WriteLine($"abbreviated (20): {text.Abbreviate(20)}");
            Console.WriteLine($"like '%a%':       {text.SqlLikeIgnoreDiacritics("%a%")}");

            if (args.Length > 1)
            {
                Console.WriteLine($"edits '{args[0]}' -> '{args[1]}': {Levenshtein.Compute(args[0], args[1], true)}, with swaps: {Levenshtein.DamerauLevenshteinDistance(args[0], args[1], true)}");
            }

            return 0;
        }
    }
}
