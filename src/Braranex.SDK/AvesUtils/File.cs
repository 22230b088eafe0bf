using System.IO;
using System.Text;

namespace Braranex.SDK.AvesUtils
{
    /// <summary>
    /// Provides a set of static methods and properties for App AVES application specifics.
    /// </summary>
    public static class File
    {
        #region Terminal Text Files

        /// <summary>
        /// Gets the specific AVES encoding for terminal files.
        /// </summary>
        /// <returns>A encoding object used for terminal text files.</returns>
        public static Encoding GetTerminalFileEncoding()
        {
            return Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Reads all AVES terminal text file.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <returns>
        /// The string containing all lines of the specified terminal file.
        /// </returns>
        public static string ReadAllTerminalFile(string FilePath)
        {
            return System.IO.File.ReadAllText(FilePath, GetTerminalFileEncoding());
        }

        /// <summary>
        /// Opens a AVES terminal text file for reading.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <returns>
        /// A System.IO.StreamReader on the specified terminal file path.
        /// </returns>
        public static StreamReader OpenTerminalFile(string FilePath)
        {
            return new StreamReader(FilePath, GetTerminalFileEncoding());
        }

        /// <summary>
        /// Writes AVES terminal text.
        /// </summary>
        /// <param name="filePath">The path to the file to wte.</param>
        /// <param name="contents">The contents to write to the file.</param>
        public static void WriteAllTextOnTerminalFile(string filePath, string contents)
        {
            System.IO.File.WriteAllText(filePath, contents, GetTerminalFileEncoding());
        }

        /// <summary>
        /// Appends AVES terminal text.
        /// </summary>
        /// <param name="filePath">The path to the file to append the specified string to</param>
        /// <param name="Contents">The contents to append to the file.</param>
        public static void AppendAllTextOnTerminalFile(string filePath, string Contents)
        {
            System.IO.File.AppendAllText(filePath, Contents, GetTerminalFileEncoding());
        }

        #endregion
                      
        #region Export Text Files

        /// <summary>
        /// Gets the AVES encoding for export files.
        /// </summary>
        /// <returns>a encoding object used for export text files.</returns>
        public static Encoding GetExportFileEncoding()
        {
            return new UTF8Encoding(false);
        }

        /// <summary>
        /// Reads all AVES export text file.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <returns>The string containing all lines of the specified AVES export file.</returns>
        public static string ReadAllExportFile(string FilePath)
        {
            return System.IO.File.ReadAllText(FilePath, GetExportFileEncoding());
        }

        /// <summary>
        /// Opens a AVES export text file for reading.
        /// </summary>
        /// <param name="filePath">The path to the file to open for reading.</param>
        /// <returns>A System.IO.StreamReader on the specified path.</returns>
        public static StreamReader OpenExportFile(string filePath)
        {
            return new StreamReader(filePath, GetExportFileEncoding());
        }

        /// <summary>
        /// Writes exported AVES text.
        /// </summary>
        /// <param name="filePath">The path to the file to wte.</param>
        /// <param name="contents">The contents to write to the file.</param>
        public static void WriteAllTextOnExportFile(string filePath, string contents)
        {
            System.IO.File.WriteAllText(filePath, contents, GetExportFileEncoding());
        }

        /// <summary>
        /// Appends  AVES export text.
        /// </summary>
        /// <param name="filePath">The path to the file to append the specified string to.</param>
        /// <param name="contents">The contents to append to the file.</param>
        public static void AppendAllTextOnExportFile(string filePath, string contents)
        {
            System.IO.File.AppendAllText(filePath, contents, GetExportFileEncoding());
        }

        #endregion

        #region ABAL Text Files

        /// <summary>
        /// Gets the AVES encoding for ABAL program files.
        /// </summary>
        /// <returns>a encoding object used for ABAL text files.</returns>
        public static Encoding GetAbalTextFileEncoding()
        {
            return Encoding.GetEncoding(1252);
        }
        /// <summary>
        /// Reads all AVES ABAL text file.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <returns>The string containing all lines of the specified ABAL File.</returns>
        public static string ReadAllAbalTextFile(string FilePath)
        {
            return System.IO.File.ReadAllText(FilePath, GetAbalTextFileEncoding());
        }

        /// <summary>
        /// Opens an AVES ABAL text file for reading.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <returns>A System.IO.StreamReader on the specified path.</returns>
        public static StreamReader OpenAbalTextFileReader(string FilePath)
        {
            return new StreamReader(FilePath, GetAbalTextFileEncoding());
        }

        /// <summary>
        /// Opens an AVES ABAL text file for writing.
        /// </summary>
        /// <param name="FilePath">The path to the file to open for reading.</param>
        /// <param name="Append">true to append text to the file; false to overwrite the file. If the specified file does not exist, this parameter has no effect, and the constructor creates a new file.</param>
        /// <returns>A System.IO.StreamWriter on the specified path.</returns>
        public static StreamWriter OpenAbalTextFileWriter(string FilePath, bool Append)
        {
            return new StreamWriter(FilePath, Append, GetAbalTextFileEncoding());
        }

        /// <summary>
        /// Writes AVES ABAL text.
        /// </summary>
        /// <param name="filePath">The path to the file to write the contents.</param>
        /// <param name="contents">The contents to write to the file.</param>
        public static void WriteAllTextOnAbalTextFile(string filePath, string contents)
        {
            System.IO.File.WriteAllText(filePath, contents, GetAbalTextFileEncoding());
        }

        /// <summary>
        /// Appends AVES ABAL text.
        /// </summary>
        /// <param name="filePath">The path to the file to append the specified string to.</param>
        /// <param name="Contents">The contents to append to the file.</param>
        public static void AppendAllTextOnAbalTextFile(string filePath, string Contents)
        {
            System.IO.File.AppendAllText(filePath, Contents, GetAbalTextFileEncoding());
        }

        #endregion
    }
}
