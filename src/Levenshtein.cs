/*
 * Computes edit distances between two strings with a full dynamic-programming table: the plain
 * Levenshtein distance in Compute, and in DamerauLevenshteinDistance a variant that also counts
 * swapping two adjacent characters as one edit. Both methods choose an exact or invariant
 * lower-case character comparer up front and use it for every cell.
 */
using System;

namespace CydaTec.Core
{
    public class Levenshtein
    {
        public static int Compute(string string1, string string2, bool ignoreCase = false)
        {
            // d[i, j] holds the distance between the first i characters of string1 and the first j
            // of string2; both strings must be non-null, since their lengths size the table.
            var d = new int[string1.Length + 1, string2.Length + 1];

            Func<char, char, bool> charCompareFunction = ignoreCase
                    ? new Func<char, char, bool>(CharCompareIgnoreCase)
                    : new Func<char, char, bool>(CharCompare);

            // The first column and row hold the cost of deleting or inserting every character, so
            // the distance to an empty string is the other string's length.
            for (int i = 0; i <= string1.Length; i++)
            {
                d[i, 0] = i;
            }

            for (int j = 0; j <= string2.Length; j++)
            {
                d[0, j] = j;
            }

            for (int i = 1; i <= string1.Length; i++)
            {
                for (int j = 1; j <= string2.Length; j++)
                {
                    if (charCompareFunction(string1[i -1], string2[j-1]))
                    {
                        d[i, j] = d[i - 1, j - 1];
                    }
                    else
                    {
                        // Takes the cheapest of deletion, insertion or substitution, each one
                        // edit; "ab" against "ba" ends at 2.
                        d[i, j] = Math.Min(d[i - 1, j] +1,
                            Math.Min(d[i, j - 1] + 1, d[i - 1, j - 1] + 1));
                    }
                }
            }

            return d[string1.Length, string2.Length];
        }

        public static int DamerauLevenshteinDistance(string string1, string string2, bool ignoreCase = false)
        {
            Func<char, char, bool> charCompareFunction = ignoreCase
                        ? new Func<char, char, bool>(CharCompareIgnoreCase)
                        : new Func<char, char, bool>(CharCompare);

            var d = new { Height = string1.Length + 1, Width = string2.Length + 1 };
            var distance = new int[d.Height, d.Width];

            for (int i = 0; i < d.Height; i++)
            {
                distance[i, 0] = i;
            }

            for (int j = 0; j < d.Width; j++)
            {
                distance[0, j] = j;
            }

            for (int i = 1; i < d.Height; i++)
            {
                for (int j = 1; j < d.Width; j++)
                {
                    int cost = charCompareFunction(string1[i - 1], string2[j - 1]) ? 0 : 1; 
                    int insertion = distance[i, j - 1] + 1;
                    int deletion = distance[i - 1, j] + 1;
                    int substitution = distance[i - 1, j - 1] + cost;

                    int result = Math.Min(insertion, Math.Min(deletion, substitution));

                    // Adjacent transposition: for "ab" against "ba" at i = j = 2 the swapped
                    // characters match, so distance[0, 0] + 1 = 1 beats the 2 from the other
                    // edits.
                    if (i > 1 && j > 1 && charCompareFunction(string1[i - 1], string2[j-2]) && charCompareFunction(string1[i-2], string2[j-1]))
                      result = Math.Min(result, distance[i - 2, j - 2] + cost);

                    distance[i, j] = result;
                }

            }

            return distance[d.Height - 1, d.Width - 1];
        }

        private static bool CharCompare(char char1, char char2)
        {
            return char1.Equals( char2);
        }
        private static bool CharCompareIgnoreCase(char char1, char char2)
        {
            return char.ToLowerInvariant(char1).Equals(char.ToLowerInvariant(char2));
        }
    }
}
