using System;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Tracing
{
    [Serializable]
    public class XmlFilesTracingAppenderSettings : ITracingAppenderSettings
    {
        /// <summary>
        /// 
        /// </summary>
        internal const string DEFAULT__TRACE_DATE_FORMAT = @"yyyy\-MM\-dd";

        /// <summary>
        /// 
        /// </summary>
        internal const string DEFAULT__TRACE_TIME_FORMAT = @"HH\:mm\:ss\.fff";

        /// <summary>
        /// 
        /// </summary>
        internal const string DEFAULT__MAXIMUM_FILE_SIZE = "50Mb";

        /// <summary>
        /// 
        /// </summary>
        internal const int DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES = 52428800;


        
        protected string _ReplacementStringWhenEqualToFieldsSeparator;




        /// <summary>
        /// Constructor
        /// </summary>
        public XmlFilesTracingAppenderSettings(string tracesFilesBaseDirPath, string tracesFilesSubDirPath, string fileName, string fileExtension)
        {
            if (tracesFilesBaseDirPath.IsEmpty())
                throw new ArgumentException("Il parametro 'tracesFilesBaseDirPath' non deve essere vuoto");
            if (fileName.IsEmpty())
                throw new ArgumentException("Il parametro 'fileName' non deve essere vuoto");
            if (fileExtension.IsEmpty())
                throw new ArgumentException("Il parametro 'fileExtension' non deve essere vuoto");


            fileExtension = fileExtension.Trim();
            if (!fileExtension.StartsWith("."))
                fileExtension = string.Format(".{0}", fileExtension);

            this._TraceFilesBaseDirectoryPath = tracesFilesBaseDirPath.Trim();
            this._TraceFilesSubDirectoriesPath = tracesFilesSubDirPath.NotNull().Trim();
            this._TraceFileNameFormat = fileName.Trim();
            this._TraceFileExtension = fileExtension.Trim();
        }

        protected string _TraceFilesBaseDirectoryPath = string.Empty;
        /// <summary>
        /// Base directory for traces files
        /// </summary>
        public string TraceFilesBaseDirectoryPath { get { return this._TraceFilesBaseDirectoryPath; } }

        protected string _TraceFilesSubDirectoriesPath = string.Empty;
        /// <summary>
        /// Subdirectories in the form of a path ("./" or ".\" notations not accepted; use "" for one directory path)
        /// Accepted placeholders:
        /// -- &lt;BLOCK_ID&gt;
        /// -- &lt;BLOCK_DATE|DATE_FORMAT&gt;
        /// -- &lt;TRACE_DATE|DATE_FORMAT&gt;
        /// </summary>
        public string TraceFilesSubDirectoriesPath { get { return this._TraceFilesSubDirectoriesPath; } }

        protected string _TraceFileNameFormat = "MyApp";
        /// <summary>
        /// File name format (without extension)
        /// </summary>
        public string TraceFileName { get { return this._TraceFileNameFormat; } }

        protected string _TraceFileExtension = ".trace.xml";
        /// <summary>
        /// File extension
        /// </summary>
        public string TraceFileExtension { get { return this._TraceFileExtension; } }

        protected string _MaximumFileSize = DEFAULT__MAXIMUM_FILE_SIZE;
        protected long _MaximumFileSizeInBytes = DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES;

        /// <summary>
        /// Determines the replacement string when the first part of a text row to log is equal to the fields separator sequence
        /// </summary>
        public string ReplacementStringWhenEqualToFieldsSeparator
        {
            get { return this._ReplacementStringWhenEqualToFieldsSeparator; }
            set { this._ReplacementStringWhenEqualToFieldsSeparator = value; }
        }



        protected string _LogDateFormat = DEFAULT__TRACE_DATE_FORMAT;
        /// <summary>
        /// Date format pattern (uses .Net library) to format output log files (default: yyyy\-MM\-dd).
        /// </summary>
        public string LogDateFormat
        {
            get { return this._LogDateFormat; }
            set { this._LogDateFormat = value; }
        }

        protected string _LogTimeFormat = DEFAULT__TRACE_TIME_FORMAT;

        /// <summary>
        /// Time format pattern (uses .Net library) to format output log files (default: HH:mm:ss.fff).
        /// </summary>
        public string LogTimeFormat
        {
            get { return this._LogTimeFormat; }
            set { this._LogTimeFormat = value; }
        }

        /// <summary>
        /// Maximum file size up to which a new log file is created.
        /// The accepted formats are:
        ///     -- #B     (bytes)
        ///     -- #Kb    (kilobytes)
        ///     -- #Mb    (megabytes)
        ///     -- #Gb    (gigabytes)
        /// </summary>
        public string MaximumFileSize
        {
            get { return this._MaximumFileSize; }
            set
            {
                this._MaximumFileSizeInBytes = (long)XmlFilesTracingAppender.GetFileSizeInBytes(value);
                this._MaximumFileSize = value.Trim();
            }
        }

        /// <summary>
        /// Returns the maximum file size in bytes (calculated with the MaximumFileSize property value).
        /// </summary>
        public long MaximumFileSizeInBytes { get { return this._MaximumFileSizeInBytes; } }

        /// <summary>
        /// Clone settings object (to also use as settings model)
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        }
    }
}
