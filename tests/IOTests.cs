/*
 * Tests the file-system helpers in a new folder under the temp path whose name is made unique for
 * each instance; Dispose deletes it with its contents. MakeFile creates that folder on demand and
 * writes a file whose content is its own name. The cases cover creating folders, cleaning file
 * names, the three RenameFile overloads and listing with several search patterns.
 */
using System;
using System.IO;
using System.Linq;
using CydaTec.Core.Extensions;
using CydaTec.Core.Extensions.IO;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class IOTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form, digits only, keeps each test's folder apart from the others.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Deleting a folder that does not exist would throw, so the check comes first.
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        private string MakeFile(string name)
        {
            var path = Path.Combine(_dir.CreateDirectoryIfNotExists().FullName, name);
            File.WriteAllText(path, name);
            return path;
        }

        [Fact]
        public void FoldersAndFileNames_ExistAndLoseForbiddenCharacters()
        {
            var created = _dir.CreateDirectoryIfNotExists();
            Assert.True(created.Exists);
            // Calling it again on a folder that exists returns the same folder instead of failing.
            Assert.Equal(created.FullName, _dir.CreateDirectoryIfNotExists().FullName);

            // MakeValidFileName turns the two slashes into a single underscore and the trailing
            // dot into another. ToSafeFileName gives one underscore for each slash, and a blank
            // name comes back unchanged.
            Assert.Equal("a_b_", "a//b.".MakeValidFileName());
            Assert.Equal("  ", "  ".MakeValidFileName());
            Assert.Equal("a__b", "a//b".ToSafeFileName());
        }

        [Fact]
        public void RenameFile_RenamesThroughEachOverload()
        {
            var path = MakeFile("report.txt");

            // The delegate gets the name and the extension apart, the dot going with the
            // extension, and its result becomes the new name in the same folder.
            Assert.True(path.RenameFile((name, ext) => name + "_old" + ext));
            Assert.True(File.Exists(Path.Combine(_dir, "report_old.txt")));

            Assert.True(Path.Combine(_dir, "report_old.txt").RenameFile(fullName => "new_" + fullName));
            Assert.True(File.Exists(Path.Combine(_dir, "new_report_old.txt")));

            Assert.True(Path.Combine(_dir, "new_report_old.txt").RenameFile("final.txt"));
            // After three renames only the last name is left, so each rename moves the file rather
            // than copying it.
            Assert.Equal(new[] { "final.txt" }, Directory.GetFiles(_dir).Select(Path.GetFileName));
        }

        [Fact]
        public void RenameFile_SameNameLeavesTheFile_AndMissingFileThrows()
        {
            var path = MakeFile("same.txt");

            // Renaming a file to its current name still reports success and leaves the file where
            // it is.
            Assert.True(path.RenameFile((name, ext) => name + ext));
            Assert.True(path.RenameFile("same.txt"));
            Assert.True(File.Exists(path));
            // A missing source file raises FileNotFoundException instead of returning false.
            Assert.Throws<FileNotFoundException>(() => Path.Combine(_dir, "missing.txt").RenameFile("other.txt"));
        }

        [Fact]
        public void MultiplePatterns_MatchAnyOfThePatterns()
        {
            MakeFile("a.txt");
            MakeFile("b.cs");
            MakeFile("c.md");
            Directory.CreateDirectory(Path.Combine(_dir, "sub1"));
            Directory.CreateDirectory(Path.Combine(_dir, "sub2"));
            Directory.CreateDirectory(Path.Combine(_dir, "other"));
            var dir = new DirectoryInfo(_dir);

            // Patterns may be separated by "|", ";" or ",". Results come in the order of the
            // patterns, each pattern's matches together.
            Assert.Equal(new[] { "a.txt", "b.cs" }, dir.EnumerateFilesMultiplePatterns("*.txt|*.cs").Select(f => f.Name));
            // A file that matches two patterns is listed once for each, so a.txt appears twice;
            // duplicates are not removed.
            Assert.Equal(new[] { "a.txt", "a.txt", "c.md" }, dir.EnumerateFilesMultiplePatterns("a*;*.txt,*.md").Select(f => f.Name));
            Assert.Equal(new[] { "other", "sub1" }, dir.EnumerateDirectoriesMultiplePatterns("oth*;sub1").Select(d => d.Name));
        }
    }
}
