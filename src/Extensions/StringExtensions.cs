/*
 * String extension methods for cutting, shortening, searching, replacing, escaping, splitting into
 * integers, case conversion and natural-sort padding, plus GZip-and-Base64 compression and
 * tolerant type conversion. The methods keep no shared state. The integer splitters take their
 * separators from SplitModeExt, and Compress and Decompress layer Base64 over the byte-level GZip
 * pair. Many methods return null or empty input unchanged, but several return null, an empty array
 * or an empty string instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CydaTec.Core.Extensions
{
    public static class StringExtensions
    {
        public static string Replace(this string text, char[] separators, string newVal)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Splits on any separator, drops empty pieces and rejoins with newVal, so runs of
            // separators collapse and separators at the edges vanish: "a,,b;" with , and ; and
            // newVal "-" gives "a-b".
            return string.Join(newVal, text.Split(separators, StringSplitOptions.RemoveEmptyEntries));
        }

        public static string Right(this string text, int length)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Takes the last length characters, or the whole text when length exceeds it; a
                // negative length makes Substring throw.
                return text.Substring(Math.Max(0, text.Length - length));
            }

            return text;
        }

        public static string Left(this string text, int length)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Returns at most length leading characters; a negative length makes Substring throw.
            return text.Substring(0, Math.Min(length, text.Length));
        }

        public static string Abbreviate(this string text, int length, string middleSeparator = " ... ")
        {
            // Turns {LongText} into {Lon ... Text} where overall length can be specified.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (text.Length <= length)
            {
                return text;
            }

            // The head keeps length/2 characters and the tail keeps that count minus the separator
            // length, so the output length is length rounded down to even: 30 characters cut to 20
            // give the first 10, " ... " and the last 5. No tail is kept when length/2 does not
            // exceed the separator length.
            var startCount = length / 2;
            var endCount = Math.Min(middleSeparator.Length, startCount);

            var startStr = text.Substring(0, startCount);
            var endStr = text.Substring(text.Length - startCount + endCount, startCount - endCount);

            return startStr + middleSeparator + endStr;
        }

        public static string Ellipsis(this string text, int length)
        {
            // Turns {SomeLongText} into {SomeLong...}
            if (string.IsNullOrEmpty(text) || (text.Length <= length))
            {
                return text;
            }

            // Cuts at the first space at or after index length, so words stay whole and the result
            // can exceed length: "Some long text" with 6 gives "Some long..."; with no such space,
            // the text is returned unchanged.
            var endPos = text.IndexOf(" ", length, StringComparison.Ordinal);

            if (endPos < 0)
            {
                return text;
            }

            return text.Substring(0, endPos) + "...";
        }

        public static byte[] CompressAsBytes(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            // Null or empty text gives null, not an empty array. ToArray runs after the inner
            // usings close, because disposing the GZipStream writes its final block;
            // MemoryStream.ToArray still works after the stream has been closed.
            using (var memoryStream = new MemoryStream())
            {
                using (var zipStream = new GZipStream(memoryStream, CompressionMode.Compress))
                {
                    using (var streamWriter = new StreamWriter(zipStream, Encoding.UTF8))
                    {
                       streamWriter.Write(text);
                    }
                }

                return memoryStream.ToArray();
            }
        }

        public static string DecompressFromBytes(this byte[] bytes)
        {
            if (bytes == null) {return null;}

            using (var memoryStream = new MemoryStream(bytes))
            using (var zipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            using (var streamReader = new StreamReader(zipStream, Encoding.UTF8))
            {
                // Reverses CompressAsBytes with the same UTF-8 encoding; bytes that are not GZip
                // data make the read throw.
                return streamReader.ReadToEnd();
            }
        }

        public static string Compress(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            
            // Base64 over the GZip bytes gives plain ASCII text; Decompress undoes both steps in
            // reverse order.
            return Convert.ToBase64String(text.CompressAsBytes());
        }   

        public static string Decompress(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
         
            return Convert.FromBase64String(text).DecompressFromBytes();
        }

        public static bool Contains(this string source, string toCheck, StringComparison comparer)
        {
            // A null source makes the null-conditional yield null, and null >= 0 is false, so the
            // result is false rather than an exception.
            return source?.IndexOf(toCheck, comparer) >= 0;
        }

        public static bool ContainsAnyOf(this string source, StringComparison comparer, params string[] values)
        {
            // An empty values array gives false here and true in ContainsAllOf.
            return values.Any(value => source.Contains(value, comparer));
        }

        public static bool ContainsAllOf(this string source, StringComparison comparer, params string[] values)
        {
            return values.All(value => source.Contains(value, comparer));
        }

        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparison)
        {
            var sb = new StringBuilder();

            var previousIndex = 0;
            // Replaces non-overlapping matches from left to right, resuming the search after each
            // replaced match: "aaa" with "aa" to "b" gives "ba".
            var index = str.IndexOf(oldValue, comparison);
            while (index != -1)
            {
                sb.Append(str.Substring(previousIndex, index - previousIndex));
                sb.Append(newValue);
                index += oldValue.Length;

                previousIndex = index;
                index = str.IndexOf(oldValue, index, comparison);
            }

            sb.Append(str.Substring(previousIndex));

            return sb.ToString();
        }

        public static string StripHtmlTags(this string source)
        {
            // The lazy patterns remove each <...> tag and each &...; entity without decoding it,
            // so "a &amp; <b>b</b>" becomes "a  b".
            return string.IsNullOrWhiteSpace(source) ? source : Regex.Replace(source, "<.*?>|&.*?;", string.Empty);
        }

        public static string RemoveDiacritics(this string value)
        {
            if (value == null)
            {
                return null;
            }

            // FormD splits an accented letter into its base letter plus combining marks, which are
            // then dropped, so "Ação" becomes "Acao"; the result is not recomposed.
            var normalized = value.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();

            foreach (var t in normalized)
            {
                var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(t);
                if (unicodeCategory != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(t);
                }
            }

            return sb.ToString();
        }

        public static string RemoveNewLines(this string value)
        {
            // Deletes CR and LF without inserting a space, so lines run together.
            return value?.Replace("\n", string.Empty).Replace("\r", string.Empty);
        }

        /// <summary>
        /// Pads each digit run to 25 characters so that an ordinal comparison orders numbers by
        /// value: a run is left-padded with zeros, or right-padded if it directly follows
        /// decimalChar. Runs longer than 25 are left as they are.
        /// </summary>
        public static string Naturalize(this string str, char decimalChar = '.')
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            
            while (str.Contains("  "))
            {
                str = str.Replace("  ", " ");
            }

            var isDigit = false;
            var isDecimal = false;
            var a = 0;
            var z = 0;
            // Only the first 1000 characters of the space-collapsed string are scanned, and the
            // padded output is cut to 1000 again.
            var max = str.Length < 1000 ? str.Length : 1000;

            var result = new StringBuilder();
            // Process up to the first 1000 characters
            for (var i = 0; i < max; i++)
            {
                var c = str[i];
                if (c >= '0' && c <= '9')
                {
                    if (!isDigit)
                    {
                        a = i;
                        z = 1;
                        isDigit = true;
                    }
                    else
                    {
                        z++;
                    }
                }
                else
                {
                    if (isDigit)
                    {
                        result.Append(PadNumber(str.Substring(a, z), isDecimal, 25));
                        isDigit = false;
                    }
                    // Only the character just before a digit run decides its padding: in "2.5" the
                    // 2 becomes 24 zeros then 2, and the 5 becomes 5 then 24 zeros.
                    isDecimal = c == decimalChar;
                    result.Append(str[i]);
                }
            }

            if (isDigit)
            {
                result.Append(PadNumber(str.Substring(a, z), isDecimal, 25));
            }

            var returnVal = result.ToString();
            return returnVal.Length > 1000 ? returnVal.Substring(0, 1000) : returnVal;
        }

        private static string PadNumber(string num, bool isDecimal, int padLength)
        {
            return isDecimal ? num.PadRight(padLength, '0') : num.PadLeft(padLength, '0');
        }

        #region Type Conversions

        public static bool TryConvertTo<T>(this string strValue, out T value)
        {
            return TryConvertTo(strValue, CultureInfo.CurrentCulture, out value);
        }

        public static bool TryConvertTo<T>(this string strValue, IFormatProvider formatProvider, out T returnValue)
        {
            try
            {
                // Null or empty input is converted as the boolean false instead, so numeric types
                // get 0 and success, while types that reject a bool, such as DateTime, throw and
                // give default and false; for string, null stays null.
                returnValue = !string.IsNullOrEmpty(strValue) || typeof(T) == typeof(string) ? (T)Convert.ChangeType(strValue, typeof(T), formatProvider) : (T)Convert.ChangeType(false, typeof(T), formatProvider);
                return true;
            }
            catch
            {
                returnValue = default(T);
                return false;
            }
        }

        public static bool TryParseDate(this string input, out DateTime returnDate)
        {
            // Only these exact date-only layouts parse, and the year-month forms give the first
            // day of the month. A '/' in a custom format stands for the culture's date separator,
            // which is why a fixed culture is used; on failure the result is DateTime.MinValue.
            var formats = new[] { "yyyyMMdd", "yyyy/M/d", "yyyy-M-d", "yyyy.M.d", "yyyyM", "yyyy-M", "yyyy.M" };

            var culture = CultureInfo.CreateSpecificCulture("pt-PT");

            if (DateTime.TryParseExact(input, formats, culture, DateTimeStyles.None, out var dateTime))
            {
                returnDate = dateTime;
                return true;
            }
            else
            {
                returnDate = DateTime.MinValue;
                return false;
            }
        }

        public static bool TryConvertTo<T>(this string strValue, Func<string, T> funcConvert, out T returnValue)
        {
            try
            {
                // Any exception, including one from invoking a null converter, gives false and
                // default(T).
                returnValue = funcConvert.Invoke(strValue);
                return true;
            }
            catch
            {
                returnValue = default(T);
                return false;
            }
        }

        #endregion

        #region Coalesce

        public static string StringCoalesce(params string[] strings)
        {
            // Whitespace counts as a value; null is returned when no entry qualifies.
            for (var i = 0; i < strings.Length; i++)
            {
                var item = strings[i];
                if (!string.IsNullOrEmpty(item))
                {
                    return item;
                }
            }
            return null;
        }

        public static string StringCoalesce(this string baseString, params string[] strings)
        {
            if (string.IsNullOrEmpty(baseString))
            {
                return StringCoalesce(strings);
            }

            return baseString;
        }
        #endregion

        public static string EscapeString(this string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            var returnVal = new StringBuilder(value.Length + value.Length / 2);

            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                switch (c)
                {
                    case '\0':
                        
                        returnVal.Append("\\0");
                        continue;
                    case '\a':
                        
                        returnVal.Append("\\a");
                        continue;
                    case '\b':
                        
                        returnVal.Append("\\b");
                        continue;
                    case '\t':
                        
                        returnVal.Append("\\t");
                        continue;
                    case '\n':
                        
                        returnVal.Append("\\n");
                        continue;
                    case '\v':
                        
                        returnVal.Append("\\v");
                        continue;
                    case '\f':
                        
                        returnVal.Append("\\f");
                        continue;
                    case '\r':
                        
                        returnVal.Append("\\r");
                        continue;
                    case '\\':
                        
                        returnVal.Append("\\\\");
                        continue;
                    case '"':
                        
                        returnVal.Append("\\\"");
                        continue;
                }

                // Other characters below space get a two-digit hex escape, so U+0001 becomes \x01;
                // every character from space upward, including the single quote and non-ASCII, is
                // copied unchanged.
                if (c >= ' ')
                    {
                        returnVal.Append(c);
                    }
                    else
                    {
                        
                        returnVal.AppendFormat("\\x{0:X2}", (int) c);
                    }
            }

            return returnVal.ToString();
        }

        public static int[] SplitIntoIntegers(this string text, SplitMode splitMode = SplitMode.CommaOrSemicolon)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return Array.Empty<int>();
            }

            // All whitespace inside each piece is removed before parsing, and pieces that
            // int.TryParse rejects are silently dropped while order and duplicates are kept: "1; 2
            // ,x,3 4" gives 1, 2, 34.
            var strArray = text.Split(splitMode.GetSplitSeparators(), StringSplitOptions.RemoveEmptyEntries).Select(str => Regex.Replace(str, @"\s+", string.Empty));

            var returnVal = new List<int>();
            foreach (var str in strArray)
            {
                if (int.TryParse(str, out var i))
                {
                    returnVal.Add(i);
                }
            }

            return returnVal.Count > 0 ? returnVal.ToArray() : Array.Empty<int>();
        }

        public static int[] SplitIntoDistinctIntegers(this string text, SplitMode splitMode = SplitMode.CommaOrSemicolon)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return Array.Empty<int>();
            }

            var strArray = text.Split(splitMode.GetSplitSeparators(), StringSplitOptions.RemoveEmptyEntries).Select(str => Regex.Replace(str, @"\s+", string.Empty));

            
            // Parses the same way as SplitIntoIntegers, but the HashSet drops duplicates and makes
            // no promise about the order of the array.
            var returnVal = new HashSet<int>();
            foreach (var str in strArray)
            {
                if (int.TryParse(str, out var i))
                {
                    returnVal.Add(i);
                }
            }

            return returnVal.Count > 0 ? returnVal.ToArray() : Array.Empty<int>();
        }

        public static string[] SplitAndTrim(this string text, char[] separators)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return Array.Empty<string>();
            }

            var strArray = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            var list = new string[strArray.Length];
            for (var index = 0; index < strArray.Length; ++index)
            {
                // Trimming happens after empty entries are removed, so a whitespace-only piece
                // survives as "": "a, ,b" gives a, "", b.
                list[index] = strArray[index].Trim();
            }
            return list;
        }

        public static string GetLastPortion(this string value, char[] separators)
        {
            if (separators == null) {throw new ArgumentNullException(nameof(separators));}
            if (value == null) {return null;}

            // With no separator present the index is −1 and Right returns the whole string;
            // "a/b/c" with / gives index 3 and its last character, c, and a trailing separator
            // gives "".
            var index = value.LastIndexOfAny(separators);

            return value.Right(value.Length - index - 1);
        }

        public static string Wordify(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }

            var returnVal = new StringBuilder();
            returnVal.Append(str[0]);
            for (var i = 1; i < str.Length; ++i)
            {
                // Each ASCII capital after the first character becomes a space plus its lowercase
                // form, so "HelloWorldID" becomes "Hello world i d".
                if (str[i] >= 'A' && str[i] <= 'Z')
                {
                    returnVal.Append($" {char.ToLower(str[i])}");
                }
                else
                {
                    returnVal.Append(str[i]);
                }
            }

            return returnVal.ToString();
        }

        public static string ToSnakeCase(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }

            var returnVal = new StringBuilder();

            var state = SnakeCaseState.Start;

            // The state left by each character decides whether an underscore goes before the next
            // one: "HTMLParser" gives "html_parser", because only the P is followed by a lowercase
            // letter, and "My Name" gives "my_name".
            for (var i = 0; i < str.Length; ++i)
            {
                // Spaces are never copied: a space at the start or right after _ is ignored, and
                // trailing spaces vanish.
                if (str[i] == ' ')
                {
                    if (state != SnakeCaseState.Start)
                    {
                        state = SnakeCaseState.NewWord;
                    }
                }
                else if (char.IsUpper(str[i]))
                {
                    switch (state)
                    {
                        case SnakeCaseState.Upper:
                            var hasNext = i + 1 < str.Length;
                            if (i > 0 && hasNext)
                            {
                                var nextChar = str[i + 1];
                                if (!char.IsUpper(nextChar) && nextChar != '_')
                                {
                                    returnVal.Append('_');
                                }
                            }

                            break;
                        case SnakeCaseState.Lower:
                        case SnakeCaseState.NewWord:
                            returnVal.Append('_');
                            break;
                    }

                    var c = char.ToLowerInvariant(str[i]);
                    returnVal.Append(c);

                    state = SnakeCaseState.Upper;
                }
                else if (str[i] == '_')
                {
                    // An explicit _ is kept and resets the state to Start, so no second underscore
                    // is added.
                    returnVal.Append('_');
                    state = SnakeCaseState.Start;
                }
                else
                {
                    // Digits and punctuation take this branch and count as lowercase.
                    if (state == SnakeCaseState.NewWord)
                    {
                        returnVal.Append('_');
                    }

                    returnVal.Append(str[i]);
                    state = SnakeCaseState.Lower;
                }
            }

            return returnVal.ToString();
        }

        public static string NullIfEmpty(this string str)
        {
            // Whitespace-only strings also become null.
            return !string.IsNullOrWhiteSpace(str) ? str : null;
        }

        public static string ToSafeFileName(this string name, char replace = '_')
        {
            var invalids = Path.GetInvalidFileNameChars();
            // Each invalid character is replaced one for one from Path's platform-specific set; a
            // null name throws.
            return new string(name.Select(c => invalids.Contains(c) ? replace : c).ToArray());
        }

        public static string PrefixWith(this string str, string prefix, bool addAllways = false)
        {
            if (str == null)
            {
                return "";
            }

            // Null gives an empty string, not the prefix; StartsWith here is culture-sensitive,
            // and addAllways adds the prefix even when it is already there.
            return (!addAllways && str.StartsWith(prefix) ? str : prefix + str);

        }

        public static string SuffixWith(this string str, string suffix, bool addAllways = false)
        {
            if (str == null)
            {
                return "";
            }

            return (!addAllways && str.EndsWith(suffix) ? str : str + suffix);
        }

        /// <summary>
        /// Start means nothing written yet or just after _; Lower and Upper give the kind of the
        /// last character; NewWord means a space has been seen since then.
        /// </summary>
        private enum SnakeCaseState
        {
            Start,
            Lower,
            Upper,
            NewWord
        }
    }
}
