/*
 * Callbacks taken by the RenameFile overloads; each returns the new file name, extension included.
 */
namespace CydaTec.Core.Extensions.IO;

/// <summary>
/// Gets the file name without extension and the extension with its leading dot, such as "report" and ".txt"
/// </summary>
public delegate string RenameFileWithExtensionDelegate(string fileNameWithoutExtension, string extension);

/// <summary>
/// Gets the full file name, such as "report.txt"
/// </summary>
public delegate string RenameFileDelegate(string fileName);
