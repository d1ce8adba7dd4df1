/*
 * Unit tests for the GLS helpers: counting words and characters, splitting a line at a delimiter,
 * parsing an integer with a fallback, finding the file type from the extension, and copying files,
 * copying folders, naming folders and reading and writing list files. Each file test works in its
 * own random folder under the system temp path, made by NewFolder, so no two tests share files and
 * their order does not matter. The folders are not deleted afterwards.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Judoom.Tests
{
    public class GLSTests
    {
        /// <summary>
        /// The folder has a random name from GetRandomFileName and exists before the path is
        /// returned.
        /// </summary>
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void WordsEndAtSpaceLikeCharacters()
        {
            Assert.Equal(0, GLS.WordCount(""));
            // Two spaces in a row still give two words, so runs of separators add no empty words.
            // Tabs, CR/LF and form feed all separate words, but a no-break space (U+00A0) joins
            // "a" and "b" into one word.
            Assert.Equal(2, GLS.WordCount("ab  cd"));
            Assert.Equal(3, GLS.WordCount(" one\r\ntwo\tthree \f"));
            Assert.Equal(1, GLS.WordCount("a\u00a0b"));
        }

        [Fact]
        public void CharCountDropsBreaksAndTabsButNotSpaces()
        {
            // "ab\r\ncd\t" has 7 characters, and dropping \r, \n and \t leaves 4. "a b\v\f" has 5,
            // and dropping \v and \f leaves 3, because the space is counted.
            Assert.Equal(4, GLS.GetCharCount("ab\r\ncd\t"));
            Assert.Equal(3, GLS.GetCharCount("a b\v\f"));
        }

        [Fact]
        public void BeforeAndAfterSplitAtTheFirstDelimiter()
        {
            // Only the first "=" splits the line, so the rest of the value keeps its own "=". A
            // line with no delimiter gives "" on both sides, the same as an empty key does.
            Assert.Equal("key", GLS.GetBefore("key=value=x", "="));
            Assert.Equal("value=x", GLS.GetAfter("key=value=x", "="));
            Assert.Equal("", GLS.GetBefore("=value", "="));
            Assert.Equal("", GLS.GetBefore("novalue", "="));
            Assert.Equal("", GLS.GetAfter("novalue", "="));
        }

        [Fact]
        public void StrToIntDefGivesTheDefaultOnFailure()
        {
            // With no default given, a failed parse gives -1. A value beyond the int range gives
            // the default instead of throwing.
            Assert.Equal(42, GLS.StrToIntDef("42"));
            Assert.Equal(-1, GLS.StrToIntDef("4x"));
            Assert.Equal(7, GLS.StrToIntDef(null, 7));
            Assert.Equal(7, GLS.StrToIntDef("99999999999", 7));
        }

        [Fact]
        public void FileTypeComesFromTheExtensionIgnoringCase()
        {
            // The extension is matched without regard to case. A name with no extension, or an
            // extension that is not listed, gives FILE_OTHER.
            Assert.Equal(FILE_TYPE.FILE_RTF, GLS.GetFileType("a.RTF"));
            Assert.Equal(FILE_TYPE.FILE_TEXT, GLS.GetFileType("a.txt"));
            Assert.Equal(FILE_TYPE.FILE_DOCX, GLS.GetFileType("a.docx"));
            Assert.Equal(FILE_TYPE.FILE_DOC, GLS.GetFileType("a.doc"));
            Assert.Equal(FILE_TYPE.FILE_ODT, GLS.GetFileType("a.odt"));
            Assert.Equal(FILE_TYPE.FILE_OTHER, GLS.GetFileType("a.pdf"));
            Assert.Equal(FILE_TYPE.FILE_OTHER, GLS.GetFileType("README"));
        }

        [Fact]
        public void CopyFileOverwritesOnlyWhenAsked()
        {
            string folder = NewFolder();
            string from = Path.Combine(folder, "from.txt"), to = Path.Combine(folder, "to.txt");
            File.WriteAllText(from, "new");
            File.WriteAllText(to, "old");

            // With overwrite false and an existing target, the copy reports false and leaves the
            // target's content alone. The call without a third argument does overwrite. A missing
            // source gives false rather than an exception.
            Assert.False(GLS.CopyFile(from, to, false));
            Assert.Equal("old", File.ReadAllText(to));
            Assert.True(GLS.CopyFile(from, to));
            Assert.Equal("new", File.ReadAllText(to));
            Assert.False(GLS.CopyFile(Path.Combine(folder, "missing"), to));
        }

        [Fact]
        public void CopyFolderContentsCopiesTopLevelFilesOnly()
        {
            string from = NewFolder(), to = NewFolder();
            File.WriteAllText(Path.Combine(from, "a.txt"), "a");
            File.WriteAllText(Path.Combine(from, "b.txt"), "new");
            Directory.CreateDirectory(Path.Combine(from, "sub"));
            File.WriteAllText(Path.Combine(to, "b.txt"), "old");

            // Skipping a file that already exists (b.txt) still counts as success, and the
            // subfolder is not copied. A missing target folder or a missing source folder gives
            // false.
            Assert.True(GLS.CopyFolderContents(from, to, false));
            Assert.Equal("a", File.ReadAllText(Path.Combine(to, "a.txt")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(to, "b.txt")));
            Assert.False(Directory.Exists(Path.Combine(to, "sub")));
            Assert.True(GLS.CopyFolderContents(from, to));
            Assert.Equal("new", File.ReadAllText(Path.Combine(to, "b.txt")));
            Assert.False(GLS.CopyFolderContents(from, Path.Combine(to, "missing")));
            Assert.False(GLS.CopyFolderContents(Path.Combine(from, "missing"), to));
        }

        [Fact]
        public void NextFolderNameSkipsFoldersThatExist()
        {
            string name = Path.Combine(NewFolder(), "New");
            Directory.CreateDirectory(name + "1");
            // With New1 present, the result is New2: a counter is appended to the base name and
            // steps past names that are already taken.
            Assert.Equal(name + "2", GLS.GetNextFolderName(name));
        }

        [Fact]
        public void WrittenLinesLoadBackAndAMissingFileEmptiesTheList()
        {
            string file = Path.Combine(NewFolder(), "list.txt");
            // The empty line and the é check that blank lines and non-ASCII text survive the round
            // trip.
            GLS.WriteFile(new List<string> { "one", "", "caf\u00e9" }, file);

            // The list starts with a stale item, so the assertion shows that LoadFile replaces the
            // list's contents instead of appending to them.
            List<string> list = new List<string> { "stale" };
            GLS.LoadFile(list, file);
            Assert.Equal(new[] { "one", "", "caf\u00e9" }, list);

            // A missing file leaves the list empty and throws nothing.
            GLS.LoadFile(list, file + ".missing");
            Assert.Empty(list);
        }

        [Fact]
        public void CreateFileWithContentsWritesNothingIntoAMissingFolder()
        {
            string folder = NewFolder();
            GLS.CreateFileWithContents(Path.Combine(folder, "a.txt"), "text");
            GLS.CreateFileWithContents(Path.Combine(folder, "missing", "a.txt"), "text");

            // The content is written as one line, followed by Environment.NewLine. Into a missing
            // folder nothing is written, the folder is not created, and no exception escapes.
            Assert.Equal("text" + System.Environment.NewLine, File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.False(Directory.Exists(Path.Combine(folder, "missing")));
        }
    }
}
