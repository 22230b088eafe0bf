/*
 * Persists trace items as XML text appended to files on disk, with folder and file names built
 * from settings templates whose placeholders take the trace group's ID, the group's creation date
 * or the trace's own date. An instance comes from TryGetNew and then receives its parent tracing
 * service once through Initialize; that service supplies the lifetime used when expired files are
 * cleaned. To persist, a trace is rendered to one Trace element and a path is resolved, creating
 * folders and rolling over once the size limit is passed. The text is then appended, preceded by a
 * declaration and header when the file is new.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Braranex.SDK.CommonsUtils;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Braranex.SDK.Tracing
{
    /// <summary>
    /// Tracing appender that persists trace log as xml files
    /// </summary>
    public class XmlFilesTracingAppender : ITracingAppender
    {
        /// <summary>
        /// 
        /// </summary>
        [XmlRoot("Header")]
        public class XmlHeaderNode
        {
            /// <summary>
            /// 
            /// </summary>
            public XmlHeaderNode() { }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="traceFileVersion"></param>
            /// <param name="creationDate"></param>
            public XmlHeaderNode(string traceFileVersion, DateTime creationDate)
            {
                this.TraceFileVersion = traceFileVersion;
                this.CreationDate = creationDate;
            }

            /// <summary>
            /// 
            /// </summary>
            [XmlElement("TraceFileVersion")]
            public string TraceFileVersion { get; set; }

            /// <summary>
            /// 
            /// </summary>
            [XmlElement("CreationDate")]
            public DateTime CreationDate { get; set; }

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public string ToXml()
            {
                // GenerateFileHeader places this serialized header right after the XML declaration
                // at the top of each new trace file.
                return ObjectsUtils.ConvertToXML(this, true, true);
            }
        }

        /* CONSTANTS
        -------------------------------------------*/
        private const string XML_SERIALIZATION_DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffffffK";

        /// <summary>
        /// Placeholder &lt;BLOCK_ID&gt; in name or folder templates, replaced by the trace group's
        /// ID, or by an empty string when the trace has no group.
        /// </summary>
        private const string MARKER__ROOT_BLOCK = "BLOCK_ID";

        /// <summary>
        /// Prefix of &lt;BLOCK_DATE|format&gt; placeholders: the text after the bar is a .NET date
        /// format applied to the group's creation date, e.g. &lt;BLOCK_DATE|yyyyMMdd&gt;; the
        /// trace-date marker below works the same way on the trace's own date.
        /// </summary>
        private const string MARKER_BEGIN__BLOCK_DATE = "BLOCK_DATE|";

        private const string MARKER_BEGIN__TRACE_DATE = "TRACE_DATE|";

        /* FIELDS
        -------------------------------------------*/
        protected bool _Initialized = false;

        protected string _FileHeader;

        protected string _IndentedTextFileEmptyLine;

        // Internal reference to the parent tracing service
        protected ITracingService parentTracingService;

        protected ulong currentFileSize = 0;

        /* CUSTOM PROPERTIES
        -------------------------------------------*/
        protected XmlFilesTracingAppenderSettings _Settings;
        /// <summary>
        /// 
        /// </summary>
        public bool Initialized { get { return this._Initialized; } }
        /// <summary>
        /// 
        /// </summary>
        public XmlFilesTracingAppenderSettings Settings
        {
            get { return this._Settings; }
        }

        /* CONSTRUCTORS AND FACTORIES
        -------------------------------------------*/
        /// <summary>
        /// 
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static XmlFilesTracingAppender TryGetNew(XmlFilesTracingAppenderSettings settings, out Exception raisedException)
        {
            // Cleared first so it is null on success; a constructor exception, such as one for
            // null settings, is returned through it along with a null appender instead of being
            // thrown.
            raisedException = null;
            try
            {
                return new XmlFilesTracingAppender(settings);
            }
            catch (Exception ex)
            {
                raisedException = ex;
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="settings"></param>
        protected XmlFilesTracingAppender(XmlFilesTracingAppenderSettings settings)
        {
            if (settings == null)
                throw new ArgumentException("settings parameter cannot be null");

            this._Settings = settings;
        }

        /* METHODS
        -------------------------------------------*/
        /// <summary>
        /// 
        /// </summary>
        /// <param name="parentTracingService"></param>
        /// <returns></returns>
        public bool Initialize(ITracingService parentTracingService)
        {

            // Initialization is one-shot, and a second call throws; the service stored here
            // supplies the file lifetime that ClearExpiredTraces reads.
            if (this._Initialized)
                throw new Exception("L'appender è già stato inizializzato");

            this._Initialized = true;
            this.parentTracingService = parentTracingService;
            return true;
        }

        public bool ClearExpiredTraces(DateTime referenceDate)
        {
            try
            {
                // Deletes expired trace files and then prunes empty folders; any exception,
                // including the one raised when Initialize was never called and a matching file
                // exists, is reported as false.
                DirectoryInfo tracesDir = new DirectoryInfo(this._Settings.TraceFilesBaseDirectoryPath);
                if (!tracesDir.Exists) 
                    return true;

                // Searches all subfolders for names ending in the configured extension.
                // LastWriteTime is local time and DateTime subtraction ignores Kind, so
                // referenceDate is compared as local. With a 48-hour lifetime, a file written 49
                // hours before referenceDate is deleted, and one written exactly 48 hours before
                // is kept because the test is strictly greater.
                foreach (FileInfo ff in tracesDir.GetFiles(string.Format("*{0}", this._Settings.TraceFileExtension), SearchOption.AllDirectories))
                {
                    if (referenceDate.Subtract(ff.LastWriteTime).TotalHours > this.parentTracingService.Settings.TracesFilesLifeLengthInHours)
                    {
                        FilesUtils.TryToDelete(ff.FullName);
                    }
                }

                // Runs after the deletions so folders they emptied go too; the base folder itself
                // is removed if nothing is left in it.
                deleteEmptyDirectoryies(tracesDir.FullName);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="trace"></param>
        /// <returns></returns>
        public bool PersistTrace(ITraceItem trace)
        {
            bool result = false;
            int tentativesCount = 1;
            // Rendered once, so every retry and fallback appends identical text.
            string traceGeneratedString = this.GenerateTrace(trace);

            // Up to three attempts on the normal path, with a 50 ms pause after each failure; the
            // path is recomputed each time because rollover or folder creation can change it.
            while (!result && tentativesCount <= 3)
            {
                if ( WriteTraceOnFile(GetTraceFilePath(trace), traceGeneratedString) ) {
                    result = true;
                    break;
                }
                tentativesCount++;
                Thread.Sleep(50);
            }

            // If all three fail, the trace goes to the first of name~1 through name~100 that can
            // be written, tried without pauses.
            if (!result) {
                for (int cc = 1; cc <= 100; cc++) {
                    if(WriteTraceOnFile(GetTraceFilePath(trace,cc), traceGeneratedString))
                        break;
                }
            }
                
            return true;
        }

        /// <summary>
        /// Post-order recursion: children are visited first, so a parent emptied by their removal
        /// is deleted in the same pass.
        /// </summary>
        protected static void deleteEmptyDirectoryies(string dirFullPath)
        {
            if (StringExtensions.IsEmpty(dirFullPath))
                throw new ArgumentException("La directory specificata non è valida");
            if(!Directory.Exists(dirFullPath))
                return;

            try
            {
                foreach (string subDirFullname in Directory.EnumerateDirectories(dirFullPath))
                    deleteEmptyDirectoryies(subDirFullname);

                if (!Directory.EnumerateFileSystemEntries(dirFullPath).Any())
                {
                    try
                    {
                        // Access-denied and already-removed errors are ignored so one locked or
                        // vanished folder does not stop the cleanup; the outer catch does the same
                        // for enumeration.
                        Directory.Delete(dirFullPath);
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (DirectoryNotFoundException) { }
                }
            }
            catch (UnauthorizedAccessException) { }
        }

        private bool WriteTraceOnFile(string filePath, string msg)
        {
            try
            {
                // Checked before opening because FileMode.OpenOrCreate creates the file, after
                // which a new file could no longer be told apart from an old one.
                bool isNewFile = !File.Exists(filePath);
                
                // FileShare.Read lets others read but not write while the file is open, so a
                // concurrent writer's open fails, the catch turns that into false, and
                // PersistTrace retries.
                using (FileStream stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
                {
                    StreamReader reader = new StreamReader(stream);
                    // Moves to the end so text is appended. StreamWriter emits the UTF-8 byte
                    // order mark only when the stream position is zero, so only a new file starts
                    // with one.
                    stream.Seek(0, SeekOrigin.End);
                    StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
                    
                    if(isNewFile)
                        writer.WriteLine(GenerateFileHeader());
                    writer.WriteLine(msg);
                    // The writer is never disposed, and only the stream is closed by the using
                    // block, so this flush is what gets the buffered text to disk.
                    writer.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FileSize"></param>
        /// <returns></returns>
        public static ulong GetFileSizeInBytes(string FileSize)
        {
            ulong size = 0;
            FileSizeFormats format = FileSizeFormats.Mb;

            // Null or whitespace-only input throws; other text is split at the first non-digit
            // into a number and a unit.
            if (FileSize == null || FileSize.Trim().Length == 0)
                throw new ArgumentException("FileSize parameter cannot be null or empty");

            char[] stringChars = FileSize.ToCharArray();
            int firstNonDigitIndex = -1;

            // Leading whitespace is not skipped: in " 50Mb" the first non-digit is at index 0, the
            // number part is empty and parsing throws.
            for (int ii = 0; ii < stringChars.Length; ii++) {
                if (!Char.IsDigit(stringChars[ii]))
                {
                    firstNonDigitIndex = ii;
                    break;
                }
            }

            string numberOnlyPart;
            string sizeNamePart;

            // All digits means no unit, so megabytes are assumed: "50" gives 50 × 1048576 =
            // 52428800, and "50 Kb" splits into "50" and "Kb" and gives 51200.
            if (firstNonDigitIndex < 0)
            {
                numberOnlyPart = FileSize; sizeNamePart = "Mb";
            }
            else {
                numberOnlyPart = FileSize.Substring(0, firstNonDigitIndex).Trim();
                sizeNamePart = FileSize.Substring(firstNonDigitIndex, FileSize.Length - firstNonDigitIndex).Trim();
            }

            // An empty or oversized number throws here; "1.5Mb" gets number "1" and unit ".5Mb",
            // which the switch rejects.
            if (!ulong.TryParse(numberOnlyPart, out size))
                throw new ArgumentException("Invalid size exception");

            // Units are compared case-insensitively, so "KB", "kb" and "Kb" are equal; any other
            // suffix throws.
            switch (sizeNamePart.ToLower()) {
                case "b":
                    format = FileSizeFormats.B; break;
                case "kb":
                    format = FileSizeFormats.Kb; break;
                case "mb":
                    format = FileSizeFormats.Mb; break;
                case "gb":
                    format = FileSizeFormats.Gb; break;
                default:
                    throw new ArgumentException("Invalid size format exception");
            }


            return GetFileSizeInBytes(size, format);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FileSize"></param>
        /// <param name="FileSizeFormat"></param>
        /// <returns></returns>
        public static ulong GetFileSizeInBytes(ulong FileSize, FileSizeFormats FileSizeFormat)
        {
            if (FileSize <= 0)
                return 0;
            else
                switch (FileSizeFormat) {
                    case FileSizeFormats.B: return FileSize;
                    case FileSizeFormats.Kb: return FileSize * 1024;
                    // 1024² = 1048576 and 1024³ = 1073741824 are exact as doubles, so the casts
                    // lose nothing; the product is unchecked unless the build enables overflow
                    // checking, so very large counts wrap around.
                    case FileSizeFormats.Mb: return FileSize * ((ulong)Math.Pow(1024, 2));
                    case FileSizeFormats.Gb: return FileSize * ((ulong)Math.Pow(1024, 3));
                    default: throw new Exception("Unsupported file size format");
                }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="trace"></param>
        /// <returns></returns>
        protected string GetTracesDirectoryPath(ITraceItem trace)
        {
            string result = null;
            

            if (this._Settings.TraceFilesSubDirectoriesPath.IndexOf("<") < 0)
            {
                result = PathsUtils.CombineWinPath(this._Settings.TraceFilesBaseDirectoryPath, this._Settings.TraceFilesSubDirectoriesPath);
            }
            else
            {
                // Keyed by trimmed placeholder text, so a placeholder repeated in the template is
                // computed once and then replaced at every occurrence.
                Dictionary<string, string> replacementValues = new Dictionary<string, string>();


                string subDirPathMask = this._Settings.TraceFilesSubDirectoriesPath;
                string subDirPathValues = this._Settings.TraceFilesSubDirectoriesPath;

                foreach (int ff in subDirPathMask.AllIndexesOf('<', true)) {
                    // The key is the text after each '<', bounded by the next '>', then trimmed; a
                    // key matching none of the three markers is not added and stays literally in
                    // the path.
                    string key = subDirPathMask.MiddlePart(ff + 1, subDirPathMask.IndexOf('>', ff) - 1).Trim();

                    if (key.Equals(MARKER__ROOT_BLOCK, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string value = trace.TraceGroup == null ? string.Empty : trace.TraceGroup.ID;
                        replacementValues.Add(key, value);
                    }
                    else if (key.StartsWith(MARKER_BEGIN__BLOCK_DATE, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string format = key.Substring(MARKER_BEGIN__BLOCK_DATE.Length);
                        string value = trace.TraceGroup != null ? trace.TraceGroup.CreationDate.ToString(format, CultureInfo.InvariantCulture) : string.Empty;
                        replacementValues.Add(key, value);
                    }
                    else if (key.StartsWith(MARKER_BEGIN__TRACE_DATE, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string format = key.Substring(MARKER_BEGIN__TRACE_DATE.Length);
                        // InvariantCulture keeps names of months and days independent of the
                        // thread culture.
                        string value = trace.Date.ToString(format, CultureInfo.InvariantCulture);
                        replacementValues.Add(key, value);
                    }
                }

                foreach (string kk in replacementValues.Keys) {
                    subDirPathValues = subDirPathValues.Replace(string.Format("<{0}>", kk), replacementValues[kk], true);
                }


                result = PathsUtils.CombineWinPath(this._Settings.TraceFilesBaseDirectoryPath, subDirPathValues);
            }

            // The folder is created on every call; if that fails, null is returned instead of a
            // path.
            if (!DirectoriesUtils.TryToCreate(result))
                return null;
            
            return result;


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="trace"></param>
        /// <returns></returns>
        protected string GetTraceFilePath(ITraceItem trace)
        {
            return GetTraceFilePath(trace, null);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="trace"></param>
        /// <param name="logIndex"></param>
        /// <returns></returns>
        protected string GetTraceFilePath(ITraceItem trace, int? logIndex)
        {
            string fileNameWithoutExt = null;

            if (this._Settings.TraceFileName.IndexOf("<") < 0)
            {
                fileNameWithoutExt = this._Settings.TraceFileName;
            }
            else
            {
                Dictionary<string, string> replacementValues = new Dictionary<string, string>();


                string fileNameMask = this._Settings.TraceFileName;
                string fileNameValues = this._Settings.TraceFileName;

                foreach (int ff in fileNameMask.AllIndexesOf('<', true)) {
                    string key = fileNameMask.MiddlePart(ff + 1, fileNameMask.IndexOf('>', ff) - 1).Trim();

                    if (key.Equals(MARKER__ROOT_BLOCK, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string value = trace.TraceGroup == null ? string.Empty : trace.TraceGroup.ID;
                        replacementValues.Add(key, value);
                    }
                    else if (key.StartsWith(MARKER_BEGIN__BLOCK_DATE, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string format = key.Substring(MARKER_BEGIN__BLOCK_DATE.Length);
                        string value = trace.TraceGroup != null ? trace.TraceGroup.CreationDate.ToString(format, CultureInfo.InvariantCulture) : string.Empty;
                        replacementValues.Add(key, value);
                    }
                    else if (key.StartsWith(MARKER_BEGIN__TRACE_DATE, StringComparison.CurrentCultureIgnoreCase) && !replacementValues.ContainsKey(key)) {
                        string format = key.Substring(MARKER_BEGIN__TRACE_DATE.Length);
                        string value = trace.Date.ToString(format, CultureInfo.InvariantCulture);
                        replacementValues.Add(key, value);
                    }
                }

                foreach (string kk in replacementValues.Keys) {
                    fileNameValues = fileNameValues.Replace(string.Format("<{0}>", kk), replacementValues[kk], true);
                }

                fileNameWithoutExt = fileNameValues;
            }


            // The fallback index follows a tilde: name App with index 3 gives App~3 before the
            // extension.
            if (logIndex != null)
                fileNameWithoutExt = string.Format("{0}~{1}", fileNameWithoutExt, logIndex.Value.ToString());

            FileInfo fi = new FileInfo(PathsUtils.CombineWinPath(GetTracesDirectoryPath(trace), string.Format("{0}{1}", fileNameWithoutExt, this._Settings.TraceFileExtension)));
            int c = 1;
            // Size rollover: while the candidate exists and exceeds MaximumFileSizeInBytes, try
            // App^1, App^2 and so on, so with the 52428800-byte default a 60 MB App.trace.xml
            // sends writing to App^1.trace.xml. The size is checked before writing, so a file just
            // under the limit still takes one more trace and can end above it.
            while (fi.Exists && fi.Length > this._Settings.MaximumFileSizeInBytes)
            {
                fi = new FileInfo(PathsUtils.CombineWinPath(GetTracesDirectoryPath(trace), string.Format("{0}^{1}{2}", fileNameWithoutExt, c.ToString(), this._Settings.TraceFileExtension)));
                c++;
            }
            return fi.FullName;

            
        }

        /* METODI PROTECTED ---------------------*/
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected string GenerateFileHeader()
        {
            StringBuilder buf = new StringBuilder();
            buf.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");

            buf.AppendLine(new XmlHeaderNode("1.0", DateTime.Now).ToXml());

            return buf.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="trace"></param>
        /// <returns></returns>
        protected string GenerateTrace(ITraceItem trace)
        {
            XElement root = new XElement("Trace");

            XAttribute traceType = new XAttribute("type", getXmlEnumAttributeValue(trace.TraceType));
            // Round-trip style with seven fractional digits and the offset or Z taken from the
            // date's Kind, independent of culture.
            XAttribute date = new XAttribute("date", trace.Date.ToString(XML_SERIALIZATION_DATETIME_FORMAT, CultureInfo.InvariantCulture));

            root.Add(traceType);
            root.Add(date);

            // The trace, source and group IDs are emitted only when present, so readers must treat
            // these elements as optional.
            if (trace.ID != null)
                root.Add(new XElement("ID", trace.ID));
            if (trace.SourceTrace != null)
                root.Add(new XElement("SourceTraceID", trace.SourceTrace.ID));
            if (trace.TraceGroup != null)
                root.Add(new XElement("GroupID", trace.TraceGroup.ID));

            if (trace.ContextData != null)
                root.Add(new XElement("ContextData", trace.ContextData));
            if (trace.Message != null)
                root.Add(new XElement("Message", trace.Message));

            // Elapsed times use TimeSpan's default form, such as 00:00:01.2500000, and the Elapsed
            // element is added only if at least one of them has a value.
            TimeSpan? elapsedFromGroupStart = trace.GetElapsedTimeFromTraceGroupCreation();
            TimeSpan? elapsedFromSourceStart = trace.GetElapsedTimeFromTraceSourceCreation();
            XElement elapsedNode = new XElement("Elapsed");
            if (elapsedFromGroupStart != null)
                elapsedNode.Add(new XAttribute("FromGroupCreation", elapsedFromGroupStart.ToString()));
            if (elapsedFromSourceStart != null)
                elapsedNode.Add(new XAttribute("FromSourceCreation", elapsedFromSourceStart.ToString()));
            if (elapsedNode.Attributes().Count() > 0)
                root.Add(elapsedNode);


            if (trace.AttachedDataContext != TraceAttachedDataContexts.None)
                root.Add(new XElement("AttachedDataContext", getXmlEnumAttributeValue(trace.AttachedDataContext)));
            if (trace.AttachedData != null)
                root.Add(new XElement("AttachedData", new XCData(trace.AttachedData)));

            // XElement.ToString indents by default, so one trace spans several lines.
            return root.ToString();
        }

        /// <summary>
        /// Returns the XmlEnum name of the member whose field name equals the value's text and
        /// falls back to ToString when there is none; combined flag values such as "A, B" match no
        /// field and fall back too.
        /// </summary>
        private string getXmlEnumAttributeValue(Enum x)
        {
            foreach (FieldInfo fi in x.GetType().GetFields())
            {
                object[] customAttributes = fi.GetCustomAttributes(typeof(XmlEnumAttribute), false);
                if (x.ToString().Equals(fi.Name, StringComparison.InvariantCulture) && customAttributes != null && customAttributes.Length > 0) {
                    return ((XmlEnumAttribute)customAttributes[0]).Name;
                }
            }

            return x.ToString();
        }
    }
}
