/*
 * Converts bytes to and from a URL-safe Base64 token. The encoder trims the = padding, appends one
 * digit that counts the trimmed characters, and swaps + and / for - and _; the decoder reads that
 * digit, restores the padding and swaps the characters back before decoding. For example, a
 * one-byte input gives four Base64 characters ending in ==, so its token is the two data
 * characters followed by 2.
 */
using System;

namespace CydaTec.Core.Extensions
{
    internal static class StringHelpers
    {
        internal static string UrlTokenEncode(byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            // Empty input gives an empty token, and an empty token decodes to an empty array.
            if (input.Length < 1)
            {
                return string.Empty;
            }
            string base64 = Convert.ToBase64String(input);
            int unpaddedLength = base64.Length;
            while (unpaddedLength > 0 && base64[unpaddedLength - 1] == '=')
            {
                unpaddedLength--;
            }
            char[] chars = new char[unpaddedLength + 1];
            chars[unpaddedLength] = (char)('0' + base64.Length - unpaddedLength);
            for (int i = 0; i < unpaddedLength; i++)
            {
                char c = base64[i];
                switch (c)
                {
                    case '+':
                        chars[i] = '-';
                        continue;
                    case '/':
                        chars[i] = '_';
                        continue;
                    case '=':
                        chars[i] = c;
                        continue;
                }
                chars[i] = c;
            }
            return new string(chars);
        }

        internal static byte[] UrlTokenDecode(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            int length = input.Length;
            if (length < 1)
            {
                return new byte[0];
            }
            int paddingCount = input[length - 1] - '0';
            // A final character outside '0' to ':' gives null rather than an exception; malformed
            // Base64 in the rest makes FromBase64CharArray throw.
            if (paddingCount < 0 || paddingCount > 10)
            {
                return null;
            }
            char[] chars = new char[length - 1 + paddingCount];
            for (int i = 0; i < length - 1; i++)
            {
                char c = input[i];
                switch (c)
                {
                    case '-':
                        chars[i] = '+';
                        continue;
                    case '_':
                        chars[i] = '/';
                        continue;
                }
                chars[i] = c;
            }
            for (int j = length - 1; j < chars.Length; j++)
            {
                chars[j] = '=';
            }
            return Convert.FromBase64CharArray(chars, 0, chars.Length);
        }
    }
}
