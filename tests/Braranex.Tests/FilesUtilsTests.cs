/*
 * Tests FilesUtils, DirectoriesUtils, StreamsUtils and the Aves file and app helpers against real
 * files on disk. The constructor creates a new folder under the temp path and Dispose deletes it
 * with all its contents. xUnit creates one instance per test, so each test works in its own
 * folder. NewFile creates any missing parent folders before writing, so tests can pass nested
 * relative paths. The tests cover copying with overwrite and attribute masks, forced deletion,
 * free file names, in-use checks, BOM detection, size parsing, stream copying and Aves text
 * encodings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Braranex.SDK.CommonsUtils;
using Xunit;
using AvesApp = Braranex.SDK.AvesUtils.App;
using AvesFile = Braranex.SDK.AvesUtils.File;

namespace Braranex.Tests
{
	// Files and folders, streams and Aves text files (run with MONO_IOMAP=all: the code builds Windows paths)
	public class FilesUtilsTests : IDisposable
	{
		/// <summary>
		/// The "N" format writes the Guid as 32 hex digits without dashes, so no two test instances
		/// share a folder.
		/// </summary>
		private readonly string _Root = Path.Combine(Path.GetTempPath(), "FilesUtilsTests_" + Guid.NewGuid().ToString("N"));

		public FilesUtilsTests()
		{
			Directory.CreateDirectory(_Root);
		}

		public void Dispose()
		{
			Directory.Delete(_Root, true);
		}

		private string NewFile(string relativePath, string content)
		{
			string path = Path.Combine(_Root, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, content);
			return path;
		}

		private static bool IsReadOnly(string path)
		{
			return (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;
		}

		[Fact]
		public void CopyTo_CopiesIntoTheFolderAndOverwritesOnlyWhenAsked()
		{
			string source = NewFile(@"src/a.txt", "new");
			string destDir = Path.Combine(_Root, "dest");
			string copy = Path.Combine(destDir, "a.txt");

			// With false, CopyTo returns false when the destination folder is missing and also
			// when the copy already exists, leaving the existing copy unchanged. With true it
			// creates the folder or overwrites the copy.
			Assert.False(FilesUtils.CopyTo(source, destDir, false));
			Assert.True(FilesUtils.CopyTo(source, destDir, true, false, false));
			Assert.Equal("new", File.ReadAllText(copy));

			File.WriteAllText(copy, "old");
			Assert.False(FilesUtils.CopyTo(source, destDir, false));
			Assert.Equal("old", File.ReadAllText(copy));
			Assert.True(FilesUtils.CopyTo(source, destDir, true));
			Assert.Equal("new", File.ReadAllText(copy));
		}

		[Fact]
		public void CopyTo_ResetsTheAttributesOfTheCopyWhenAsked()
		{
			string source = NewFile(@"src/a.txt", "x");
			File.SetAttributes(source, FileAttributes.ReadOnly);
			string destDir = Path.Combine(_Root, "dest");

			// With the last flag true, the copy loses the ReadOnly attribute while the source
			// keeps it.
			Assert.True(FilesUtils.CopyTo(source, destDir, true, false, true));
			Assert.False(IsReadOnly(Path.Combine(destDir, "a.txt")));
			Assert.True(IsReadOnly(source));

			// the mask is applied to the copy; a read-only copy is overwritten
			File.SetAttributes(source, FileAttributes.Normal);
			Assert.True(FilesUtils.CopyTo(source, destDir, false, true, "+r"));
			Assert.True(IsReadOnly(Path.Combine(destDir, "a.txt")));
			Assert.False(IsReadOnly(source));
			// With the reset flag also true and the mask "-a", the copy ends up writable again.
			Assert.True(FilesUtils.CopyTo(source, destDir, false, true, true, "-a"));
			Assert.False(IsReadOnly(Path.Combine(destDir, "a.txt")));
		}

		[Fact]
		public void DirectoriesCopy_CopiesSubFoldersAndResetsTheCopiesNotTheSources()
		{
			string source = NewFile(@"tree/sub/b.txt", "b");
			NewFile(@"tree/a.txt", "a");
			File.SetAttributes(source, FileAttributes.ReadOnly);
			string dest = Path.Combine(_Root, "out");

			// CopyAsSubDirectory puts the source folder itself under the destination, as
			// out/tree/..., with nested folders included. Attributes are reset only on the copies.
			DirectoriesUtils.CopyAsSubDirectory(Path.Combine(_Root, "tree"), dest, false, true, true);

			Assert.Equal("a", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
			string copy = Path.Combine(dest, "tree", "sub", "b.txt");
			Assert.Equal("b", File.ReadAllText(copy));
			Assert.False(IsReadOnly(copy));
			Assert.True(IsReadOnly(source));
			// Copying a source folder that does not exist throws DirectoryNotFoundException.
			Assert.Throws<DirectoryNotFoundException>(() => DirectoriesUtils.Copy(Path.Combine(_Root, "none"), dest, true, false));
		}

		[Fact]
		public void TryToDelete_ForcesReadOnlyFilesAndFolders()
		{
			string file = NewFile("ro.txt", "x");
			File.SetAttributes(file, FileAttributes.ReadOnly);
			Assert.True(FilesUtils.TryToDelete(file, true));
			Assert.False(File.Exists(file));

			string deep = NewFile(@"dir/sub/c.txt", "x");
			File.SetAttributes(deep, FileAttributes.ReadOnly);
			// With both flags true, a folder tree is removed even though a nested file is
			// read-only.
			Assert.True(DirectoriesUtils.TryToDelete(Path.Combine(_Root, "dir"), true, true));
			Assert.False(Directory.Exists(Path.Combine(_Root, "dir")));
		}

		[Fact]
		public void TryDeleteEmptiesSubDirectories_KeepsFoldersWithFiles()
		{
			string root = Path.Combine(_Root, "r");
			Directory.CreateDirectory(Path.Combine(root, "empty", "emptier"));
			NewFile(@"r/full/f.txt", "x");
			Directory.CreateDirectory(Path.Combine(root, "full", "empty"));

			// Empty folders are removed at any depth, including the chain empty/emptier and an
			// empty folder beside a file. The file and its folder remain.
			DirectoriesUtils.TryDeleteEmptiesSubDirectories(root);

			Assert.False(Directory.Exists(Path.Combine(root, "empty")));
			Assert.False(Directory.Exists(Path.Combine(root, "full", "empty")));
			Assert.True(File.Exists(Path.Combine(root, "full", "f.txt")));
			// A path of only whitespace throws ArgumentException.
			Assert.Throws<ArgumentException>(() => DirectoriesUtils.TryDeleteEmptiesSubDirectories(" "));
		}

		[Fact]
		public void UniqueNames_SkipTheNamesInUse()
		{
			NewFile("doc1.txt", "");
			NewFile("doc2.txt", "");
			// ByIndex takes the first free index after the names in use (doc1 and doc2 give doc3).
			// The extension works with or without its dot. The suffix "_it" follows the six-digit
			// index.
			Assert.Equal("doc3.txt", FilesUtils.GetNotExistentFileName(_Root, "doc", null, ".txt", FilesUtils.NotExistentFileNameIdentifiers.ByIndex));
			NewFile("log000001_it.csv", "");
			Assert.Equal("log000002_it.csv", FilesUtils.GetNotExistentFileName(_Root, "log", "_it", "csv", FilesUtils.NotExistentFileNameIdentifiers.BySixDigitIndex));

			Directory.CreateDirectory(Path.Combine(_Root, "run1"));
			Assert.Equal("run2", DirectoriesUtils.GetNotExistentDirectoryName(_Root, "run", "", DirectoriesUtils.NotExistentDirectoryNameIdentifiers.ByIndex));

			// an existing file not in use is a good name here
			using (new FileStream(Path.Combine(_Root, "doc1.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
				// doc1 is locked and is skipped. doc2 exists but is not locked, so it is returned.
				Assert.Equal("doc2.txt", FilesUtils.GetNotInUseFileName(_Root, "doc", "", "txt", FilesUtils.NotExistentFileNameIdentifiers.ByIndex));
			}

			// a name is one path segment: a separator makes it invalid
			Assert.True(FilesUtils.CheckNameValidity("doc 3.txt"));
			Assert.False(FilesUtils.CheckNameValidity("in/doc3.txt"));
			Assert.False(DirectoriesUtils.CheckNameValidity("run/3"));
		}

		[Fact]
		public void CheckIfFileIsInUse_TrueOnlyWhileAnotherHandleLocksIt()
		{
			string file = NewFile("busy.txt", "x");
			// A file counts as in use only while a FileStream opened with FileShare.None holds it.
			Assert.False(FilesUtils.CheckIfFileIsInUse(file));
			using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
				Assert.True(FilesUtils.CheckIfFileIsInUse(file));
			}
			Assert.False(FilesUtils.CheckIfFileIsInUse(file));
		}

		[Fact]
		public void SetAttributes_AppliesAndRemovesByMask()
		{
			string file = NewFile("a.txt", "x");
			Assert.True(FilesUtils.SetAttributes(file, "+R"));
			Assert.True(IsReadOnly(file));
			// The mask ignores case and accepts spaces around the sign.
			Assert.True(FilesUtils.SetAttributes(file, " - r"));
			Assert.False(IsReadOnly(file));
		}

		/// <summary>
		/// Each mask is wrong in a different way: it has no sign, an unknown attribute letter, or
		/// an unknown sign.
		/// </summary>
		[Theory]
		[InlineData("r")]
		[InlineData("+x")]
		[InlineData("*r")]
		public void SetAttributes_WrongMasksThrow(string mask)
		{
			Assert.Throws<ArgumentException>(() => FilesUtils.SetAttributes(NewFile("a.txt", "x"), mask));
		}

		[Theory]
		[InlineData("utf-8")]
		[InlineData("utf-16")]
		[InlineData("utf-16BE")]
		[InlineData("utf-32BE")]
		public void GetEncoding_FromTheBomDecodesTheText(string encodingName)
		{
			Encoding written = Encoding.GetEncoding(encodingName);
			string text = "Perché sì";
			string file = Path.Combine(_Root, "bom.txt");
			// The file holds the encoding's preamble followed by the text, so GetEncoding must
			// find the encoding from the BOM alone.
			File.WriteAllBytes(file, written.GetPreamble().Concat(written.GetBytes(text)).ToArray());

			Encoding found = FilesUtils.GetEncoding(file);

			Assert.Equal(written.GetPreamble(), found.GetPreamble());
			byte[] body = File.ReadAllBytes(file).Skip(written.GetPreamble().Length).ToArray();
			Assert.Equal(text, found.GetString(body));
		}

		/// <summary>
		/// Units go up in steps of 1024, and a number with no unit is read as megabytes: "3" gives
		/// 3 * 1024 * 1024.
		/// </summary>
		[Theory]
		[InlineData("512b", 512UL)]
		[InlineData("2Kb", 2048UL)]
		[InlineData("3", 3UL * 1024 * 1024)]
		[InlineData("1Gb", 1024UL * 1024 * 1024)]
		public void GetFileSizeInBytes_ParsesSizeAndUnit(string size, ulong expected)
		{
			Assert.Equal(expected, FilesUtils.GetFileSizeInBytes(size));
		}

		[Fact]
		public void GetFileSizeInBytes_WrongExpressionsThrow()
		{
			// A unit with no number and the unknown unit Tb both throw ArgumentException.
			Assert.Throws<ArgumentException>(() => FilesUtils.GetFileSizeInBytes("Kb"));
			Assert.Throws<ArgumentException>(() => FilesUtils.GetFileSizeInBytes("2Tb"));
		}

		[Fact]
		public void CopyStream_CopiesAllBytesAndClosesBothStreams()
		{
			byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();
			MemoryStream source = new MemoryStream(data);
			MemoryStream destination = new MemoryStream();

			// A 7-byte buffer does not divide 1000 evenly, so the copy ends with a partial chunk:
			// 142 full chunks and 6 more bytes.
			StreamsUtils.CopyStream(source, destination, 7);

			Assert.Equal(data, destination.ToArray());
			// CopyStream closes the source, so CanRead is false, and a null destination throws
			// ArgumentException.
			Assert.False(source.CanRead);
			Assert.Throws<ArgumentException>(() => StreamsUtils.CopyStream(source, null, 8));
		}

		[Fact]
		public void AvesFiles_TerminalAndAbalTextInCodePage1252()
		{
			string text = "Città: perché è così\r\n";
			string terminal = Path.Combine(_Root, "term.txt");
			AvesFile.WriteAllTextOnTerminalFile(terminal, text);
			AvesFile.AppendAllTextOnTerminalFile(terminal, "àè");
			// Terminal files are written and appended in code page 1252, and reading them back
			// gives the same string.
			Assert.Equal(Encoding.GetEncoding(1252).GetBytes(text + "àè"), File.ReadAllBytes(terminal));
			Assert.Equal(text + "àè", AvesFile.ReadAllTerminalFile(terminal));

			string abal = Path.Combine(_Root, "prog.abl");
			AvesFile.WriteAllTextOnAbalTextFile(abal, "Qualità");
			AvesFile.AppendAllTextOnAbalTextFile(abal, "ù");
			Assert.Equal(new byte[] { 0x51, 0x75, 0x61, 0x6C, 0x69, 0x74, 0xE0, 0xF9 }, File.ReadAllBytes(abal));
			Assert.Equal("Qualitàù", AvesFile.ReadAllAbalTextFile(abal));
		}

		[Fact]
		public void AvesFiles_ExportTextIsUtf8WithoutBom()
		{
			// The en dash and the euro sign take several bytes each in UTF-8.
			// Encoding.UTF8.GetBytes writes no preamble, so the file must have no BOM.
			string text = "Città – perché € ";
			string export = Path.Combine(_Root, "export.txt");
			AvesFile.WriteAllTextOnExportFile(export, text);
			AvesFile.AppendAllTextOnExportFile(export, "è");

			Assert.Equal(Encoding.UTF8.GetBytes(text + "è"), File.ReadAllBytes(export));
			Assert.Equal(text + "è", AvesFile.ReadAllExportFile(export));
		}

		[Fact]
		public void AvesApp_TerminalFormatVersion()
		{
			Assert.Equal("3.1.5", AvesApp.GetAvesTerminalFormatVersion(new Version(3, 1, 0, 5), true));
			Assert.Equal("315", AvesApp.GetAvesTerminalFormatVersion(new Version(3, 1, 0, 5), false));
		}
	}
}
