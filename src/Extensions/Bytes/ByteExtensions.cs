/*
 * Converts a byte count to whole kilobytes, megabytes or gigabytes by repeated integer division by
 * 1024, dropping any remainder; also gives a byte array as base64 text.
 */
using System;

namespace CydaTec.Core.Extensions.Bytes;

public static class ByteExtensions
{
    /// <summary>
    /// Returns the <paramref name="fileSizeInBytes"/> divided by 1024 maintaining the unity
    /// </summary>
    /// <param name="fileSizeInBytes"></param>
    /// <returns></returns>
    public static long ToKb(this long fileSizeInBytes)
    {
        // Truncates: 1536 bytes gives 1.
        return fileSizeInBytes / 1024;
    }

    /// <summary>
    /// Returns the <paramref name="fileSizeInBytes"/> divided by 1024 twice maintaining the unity
    /// </summary>
    /// <param name="fileSizeInBytes"></param>
    /// <returns></returns>
    public static long ToMb(this long fileSizeInBytes)
    {
        // Dividing twice equals dividing once by 1,048,576; 1,048,575 bytes gives 0.
        return (fileSizeInBytes / 1024) / 1024;
    }

    /// <summary>
    /// Returns the <paramref name="fileSizeInBytes"/> divided by 1024 three times maintaining the unity
    /// </summary>
    /// <param name="fileSizeInBytes"></param>
    /// <returns></returns>
    public static long ToGb(this long fileSizeInBytes)
    {
        // 3,221,225,472 bytes, exactly three times 1024 cubed, gives 3.
        return ((fileSizeInBytes / 1024) / 1024) / 1024;
    }

    /// <summary>
    /// Returns the <paramref name="bytes"/> as standard base64 text
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static string GetBase64(this byte[] bytes)
    {
        return Convert.ToBase64String(bytes);
    }
}