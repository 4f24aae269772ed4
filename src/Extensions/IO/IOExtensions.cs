/*
 * Groups file-system helpers: creating a folder when absent, replacing characters forbidden in
 * file names, renaming a file in place and enumerating files or folders against several patterns.
 * The rename overloads all reduce to the one taking a name-and-extension callback. The enumeration
 * methods are lazy iterators, so the disk is read only as results are enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace CydaTec.Core.Extensions.IO;

public static class IOExtensions
{
    /// <summary>
    /// Creates a DirectoryInfo for the path 
    /// </summary>
    /// <param name="path"> path of the new directory</param>
    /// <remarks> If the path already exists it will return the DirectoryInfo without creating a new one</remarks>
    /// <returns>DirectoryInfo for the path provided </returns>
    public static DirectoryInfo CreateDirectoryIfNotExists(this string path)
    {
        return Directory.Exists(path) ? new DirectoryInfo(path) : Directory.CreateDirectory(path);
    }

    /// <summary>
    /// This extension corrects file name replacing any invalid character by "_"
    /// </summary>
    /// <param name="name"></param>
    /// <returns>The corrected name</returns>
    /// <remarks>It does not change file name it just return a string with the file name corrected changing filename to this output is up to you</remarks>
    public static string MakeValidFileName(this string name)
    {
        // Null, empty or whitespace-only input is returned unchanged.
        if (string.IsNullOrWhiteSpace(name)) return name;

        // Escaping makes each forbidden character literal inside the character class built below.
        var invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
        // The first alternative swallows trailing dots, with any forbidden characters before them,
        // at the end of the name; the second catches each run of forbidden characters. Each match
        // becomes one underscore, so "a<>b." becomes "a_b_".
        var invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

        return Regex.Replace(name, invalidRegStr, "_");
    }

    /// <summary>
    /// Rename the file on the file origin path using the given function callback 
    /// </summary>
    /// <param name="filePath">the file path with the file name</param>
    /// <param name="renameCallback">the rename function that must be called passing the file name without extension and the extension of the file itself</param>
    /// <returns>true/false, if it could be renamed</returns>
    public static bool RenameFile(this string filePath, RenameFileWithExtensionDelegate renameCallback)
    {
        if (!File.Exists(filePath))
        {
            // The check runs before the callback, so a missing file throws instead of returning
            // false.
            throw new FileNotFoundException("origin file was not found", filePath);
        }

        var originDir = Path.GetDirectoryName(filePath);
        var originFileName = Path.GetFileNameWithoutExtension(filePath);
        // The extension keeps its leading dot, so the callback gets, for example, "report" and
        // ".txt".
        var originFileExt = Path.GetExtension(filePath);

        var newFilename = renameCallback.Invoke(originFileName, originFileExt);

        // The whole file name is compared, ignoring case; a match returns true without moving
        // anything.
        if (string.Equals(newFilename, originFileName + originFileExt, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        try
        {
            // GetDirectoryName gives null for a root path, which is reported as a failed rename.
            if (originDir == null)
            {
                return false;
            }

            // The callback's result is the whole new file name in the same folder, so it must
            // include the extension: "report" and ".txt" mapped to "report_old.txt".
            var newFilePath = Path.Combine(originDir, newFilename);
            File.Move(filePath, newFilePath);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Rename the file on the file origin path using the given function callback 
    /// </summary>
    /// <param name="filePath">the file path with the file name</param>
    /// <param name="callback">the rename function that must be called passing the full file name</param>
    /// <returns>true/false, if it could be renamed</returns>
    public static bool RenameFile(this string filePath, RenameFileDelegate callback)
    {
        // Rejoins the parts so the callback sees the full name, such as "report.txt".
        return filePath.RenameFile((n, e) => callback(n + e));
    }

    /// <summary>
    /// Rename the file on the file origin path 
    /// </summary>
    /// <param name="filePath">the file path with the file name</param>
    /// <param name="fileNameWithExtension">the full file name with extension </param>
    /// <returns>true/false, if it could be renamed</returns>
    public static bool RenameFile(this string filePath, string fileNameWithExtension)
    {
        return filePath.RenameFile((_,_) => fileNameWithExtension);
    }

    /// <summary>
    /// Returns a collection of FileInfo after filtering using multiple filter
    /// </summary>
    /// <param name="dir">the directory itself</param>
    /// <param name="filters">can be one filter "*.txt" or multiple filter "*.txt|*.cs;*.bat;*.cmd" </param>
    /// <param name="searchOption">TopDirectoryOnly or AllDirectories</param>
    /// <returns></returns>
    public static IEnumerable<FileInfo> EnumerateFilesMultiplePatterns(this DirectoryInfo dir, string filters, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        // Splits on pipe, semicolon or comma and runs one search per pattern, so a file that
        // matches two patterns is yielded twice.
        var filtersSplit = filters.Split('|', ';', ',');
        foreach (var filter in filtersSplit)
        {
            var files = dir.EnumerateFiles(filter, searchOption);
            foreach (var file in files)
            {
                yield return file;
            }
        }
    }

    /// <summary>
    /// Returns a collection of DirectoryInfo after filtering using multiple filter
    /// </summary>
    /// <param name="dir">the directory itself</param>
    /// <param name="filters">can be one filter "*some*dir*" or multiple filter "*.some.*.dir|*some*" </param>
    /// <param name="searchOption">TopDirectoryOnly or AllDirectories</param>
    /// <returns></returns>
    public static IEnumerable<DirectoryInfo> EnumerateDirectoriesMultiplePatterns(this DirectoryInfo dir, string filters,
        SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        // Same splitting as for files; directories matching several patterns also repeat.
        var filtersSplit = filters.Split('|', ';', ',');
        foreach (var filter in filtersSplit)
        {
            var dirs = dir.EnumerateDirectories(filter, searchOption);
            foreach (var directory in dirs)
            {
                yield return directory;
            }

        }
    }
}
