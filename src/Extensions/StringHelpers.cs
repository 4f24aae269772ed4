using System;

namespace CydaTec.Core.Extensions
{
    internal static class StringHelpers
    {
        internal static string UrlTokenEncode(byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (input.Length < 1)
            {
                return string.Empty;
            }
            string text = Convert.ToBase64String(input);
            int num = text.Length;
            while (num > 0 && text[num - 1] == '=')
            {
                num--;
            }
            char[] array = new char[num + 1];
            array[num] = (char)(48 + text.Length - num);
            for (int i = 0; i < num; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '+':
                        array[i] = '-';
                        continue;
                    case '/':
                        array[i] = '_';
                        continue;
                    case '=':
                        array[i] = c;
                        continue;
                }
                array[i] = c;
            }
            return new string(array);
        }

        internal static byte[] UrlTokenDecode(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            int length = input.Length;
            if (length < 1)
            {
                return new byte[0];
            }
            int num = input[length - 1] - 48;
            if (num < 0 || num > 10)
            {
                return null;
            }
            char[] array = new char[length - 1 + num];
            for (int i = 0; i < length - 1; i++)
            {
                char c = input[i];
                switch (c)
                {
                    case '-':
                        array[i] = '+';
                        continue;
                    case '_':
                        array[i] = '/';
                        continue;
                }
                array[i] = c;
            }
            for (int j = length - 1; j < array.Length; j++)
            {
                array[j] = '=';
            }
            return Convert.FromBase64CharArray(array, 0, array.Length);
        }
    }
}
