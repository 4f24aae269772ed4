/*
 * Matches text against a SQL LIKE pattern in one case-insensitive pass, moving a pattern cursor
 * forward as text characters are consumed. If a character fails after a % has been seen, the
 * cursor returns to that % and the text resumes one character past where the % last stopped, so
 * the % absorbs one more character. The diacritic-insensitive variant first strips combining marks
 * from both strings.
 */
using System.Collections.Generic;

namespace CydaTec.Core.Extensions
{
    public static class SqlLikeStringUtilities
    {
        /// <summary>
        /// Both sides are decomposed and stripped of non-spacing marks, so text é matches pattern e
        /// and the reverse; a null text is passed on to SqlLike, which throws when it reads the
        /// length.
        /// </summary>
        public static bool SqlLikeIgnoreDiacritics(this string text, string pattern)
        {
            //The % matches zero or more occurrences of any character

            //The _ matches exactly one occurrence of any character

            //A wildcard character is used to substitute one or more characters in a string
            // [] A range of characters. Example: [a-f]
            // [^] Any single character not within a range. Example: [^a-f]

            return text.RemoveDiacritics().SqlLike(pattern.RemoveDiacritics());
        }

        public static bool SqlLike(this string text, string pattern)
        {
            // The four flags record what the current pattern token expects of the next text
            // character, and they are tested in the order %, _, list, literal.
            var isMatch = true;
            var isWildCardOn = false;
            var isCharWildCardOn = false;
            var isNegatedCharListOn = false;
            var isCharListOn = false;

            // firstPatternPos holds the index of the latest % (−1 before any) and wildCardMatchPos
            // holds the text index to resume from; each new % overwrites both, so only the latest
            // % can backtrack.
            var firstPatternPos = -1;
            var wildCardMatchPos = -1;

            var patternPos = 0;
            var charList = new List<char>();

            var patternChar = '\0';

            for (var searchPos = 0; searchPos < text.Length; searchPos++)
            {
                var strChar = text[searchPos];

                if (patternPos < pattern.Length)
                {
                    patternChar = pattern[patternPos];

                    if (!isWildCardOn && patternChar == '%')
                    {
                        firstPatternPos = patternPos;
                        isWildCardOn = true;
                        while (patternPos < pattern.Length && pattern[patternPos] == '%')
                        {
                            patternPos++;
                        }

                        if (patternPos >= pattern.Length) //pattern end with % then means match
                        {
                            // '\0' matches no text character unless the text contains one, so the
                            // wildcard consumes the rest of the text.
                            patternChar = '\0';
                        }
                        else
                        {
                            patternChar = pattern[patternPos];
                            // A _ or a list after % is matched here; a later mismatch lets % take one more character
                            isWildCardOn = patternChar != '_' && patternChar != '[';
                            wildCardMatchPos = searchPos;
                        }
                    }
                    if (patternChar == '_')
                    {
                        isCharWildCardOn = true;
                        patternPos++;
                    }
                    else if (patternChar == '[')
                    {
                        patternPos++;

                        if (pattern[patternPos] == '^')
                        {
                            isNegatedCharListOn = true;
                            patternPos++;
                        }
                        else
                        {
                            isCharListOn = true;
                        }

                        charList.Clear();

                        // Only a list that is exactly one range, like [a-f], is expanded from its
                        // uppercased start to its uppercased end, so [a-c] holds A, B and C and a
                        // reversed range holds nothing; any other list, such as [a-cx], is read
                        // character by character, with the hyphen taken literally.
                        if (patternPos + 3 < pattern.Length && pattern[patternPos + 1] == '-' && pattern[patternPos + 3] == ']')
                        {
                            var start = char.ToUpper(pattern[patternPos]);
                            patternPos += 2; //Now at end pos
                            var end = char.ToUpper(pattern[patternPos]);

                            if (start <= end)
                            {
                                for (var index = start; index <= end; index++)
                                {
                                    charList.Add(index);
                                }
                            }

                            patternPos++;
                        }

                        while (patternPos < pattern.Length && pattern[patternPos] != ']')
                        {
                            charList.Add(char.ToUpper(pattern[patternPos]));
                            patternPos++;
                        }

                        patternPos++;
                    }
                }
                else
                {
                    patternChar = '\0';
                }

                // While a % is pending, characters unequal to the literal after it are absorbed
                // without moving patternPos; the first equal one ends the wildcard and becomes the
                // new resume point.
                if (isWildCardOn)
                {
                    if (char.ToUpper(strChar) == char.ToUpper(patternChar))
                    {
                        isWildCardOn = false;
                        wildCardMatchPos = searchPos;
                        patternPos++;
                    }
                }
                else if (isCharWildCardOn)
                {
                    isCharWildCardOn = false;
                }
                else if (isNegatedCharListOn || isCharListOn)
                {
                    var isCharInList = charList.Contains(char.ToUpper(strChar));

                    if (isNegatedCharListOn && isCharInList || isCharListOn && !isCharInList)
                    {
                        if (firstPatternPos >= 0)
                        {
                            patternPos = firstPatternPos;
                            searchPos = wildCardMatchPos;
                        }
                        else
                        {
                            isMatch = false;

                            break;
                        }
                    }

                    isNegatedCharListOn = isCharListOn = false;
                }
                else
                {
                    if (char.ToUpper(strChar) == char.ToUpper(patternChar))
                    {
                        patternPos++;
                    }
                    else
                    {
                        // Example: text abx, pattern %b. The a is absorbed, and the b matches at
                        // index 1 and ends the pattern; x then mismatches the exhausted pattern,
                        // so the cursor returns to the % and the text resumes at index 2, where x
                        // is absorbed while waiting for b.
                        if (firstPatternPos >= 0)
                        {
                            patternPos = firstPatternPos;
                            searchPos = wildCardMatchPos;
                        }
                        else
                        {
                            isMatch = false;

                            break;
                        }
                    }
                }
            }

            // Leftover pattern counts as a match only if it is all %, so an empty text matches %
            // but not _, and the abx example fails on its leftover b.
            if (isMatch && patternPos < pattern.Length)
            {
                var isRestWildCard = true;
                for (var index = patternPos; index < pattern.Length; index++)
                {
                    if (pattern[index] != '%')
                    {
                        isRestWildCard = false;
                        break;
                    }
                }

                if (!isRestWildCard)
                {
                    isMatch = false;
                }
            }

            return isMatch;
        }
    }
}
