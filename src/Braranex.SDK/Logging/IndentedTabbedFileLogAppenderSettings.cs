/*
 * Holds the configuration for the indented tabbed appender: a base directory, sub-folder and file
 * name templates that may contain angle-bracket markers, date and time formats, a size limit, and
 * column flags. Instances come only from the static GetNew overloads, because the constructor is
 * protected. The constructor validates its inputs, sets the default columns and splits the file
 * name template at its last dot. The appender later resolves the markers in the name part and in
 * LogsSubFolderPathFormat. The MaximumFileSize setter keeps the text and byte forms in step. Clone
 * hands the copy to ObjectsUtils.CloneObject.
 */
using System;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Logging
{
	[Serializable]
	public class IndentedTabbedFileLogAppenderSettings : ILogAppenderSettings, ICloneable
	{
		/// <summary>
		/// Backslash escapes keep the separators literal whatever culture formats the date and
		/// time.
		/// </summary>
		internal const string DEFAULT__TRACE_DATE_FORMAT = "yyyy\\-MM\\-dd";
		internal const string DEFAULT__TRACE_TIME_FORMAT = "HH\\:mm\\:ss\\.fff";
		internal const string DEFAULT__MAXIMUM_FILE_SIZE = "50Mb";
		/// <summary>
		/// 50 × 1024 × 1024 bytes, which matches the "50Mb" text default above.
		/// </summary>
		internal const int DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES = 52428800;    //50Mb
		internal const string FIELD_SEPARATOR_REPLACEMENTSTRING = " ";

		protected string _FileNameWithoutExtension = null;
		protected string _FileExtension = null;

		public static IndentedTabbedFileLogAppenderSettings GetNew(string baseLogsDirectoryPath, string fileNameFormat)
		{
			// A null sub-folder template is accepted and normalised with NotNull in the
			// constructor.
			return new IndentedTabbedFileLogAppenderSettings(baseLogsDirectoryPath, null, fileNameFormat);
		}

		public static IndentedTabbedFileLogAppenderSettings GetNew(string baseLogsDirectoryPath, string logsSubFolderPathFormat, string fileNameFormat)
		{
			return new IndentedTabbedFileLogAppenderSettings(baseLogsDirectoryPath, logsSubFolderPathFormat, fileNameFormat);
		}

		protected string _BaseLogsDirectoryPath = string.Empty;
		protected string _logsSubFolderPathFormat = string.Empty;
		protected string _fileNameFormat = string.Empty;
		protected string _MaximumFileSize = DEFAULT__MAXIMUM_FILE_SIZE;
		protected long _MaximumFileSizeInBytes = DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES;
		protected string _LogDateFormat = DEFAULT__TRACE_DATE_FORMAT;
		protected string _LogTimeFormat = DEFAULT__TRACE_TIME_FORMAT;

		protected IndentedTabbedFileLogAppenderSettings(string baseLogsDirectoryPath, string logsSubFolderPathFormat, string fileNameFormat)
		{
			// The base directory and file name template are required, and empty values throw.
			// Date, time and severity start enabled; LID, username and hostname start disabled.
			if (StringExtensions.IsEmpty(baseLogsDirectoryPath))
			{ throw new ArgumentException("The parameter 'baseLogsDirectoryPath' cannot be empty"); }
			if (StringExtensions.IsEmpty(fileNameFormat))
			{ throw new ArgumentException("The parameter 'formattedFileName' cannot be empty"); }

			_BaseLogsDirectoryPath = baseLogsDirectoryPath;
			_logsSubFolderPathFormat = logsSubFolderPathFormat.NotNull();
			_fileNameFormat = fileNameFormat.NotNull();
			this.WriteLID = false;
			this.WriteDate = true;
			this.WriteTime = true;
			this.WriteSeverity = true;
			this.WriteUsername = false;
			this.WriteHostname = false;

			// The extension is split at the last dot only when it is not the first character.
			// "app_<ID>.log" gives the name "app_<ID>", and RightPart gets the length 4 for the
			// extension. A template without a dot keeps an empty extension, which widens the
			// appender's cleanup search to every file.
			int pos = fileNameFormat.LastIndexOf('.');
			if (pos > 0)
			{
				_FileExtension = StringExtensions.RightPart(fileNameFormat, fileNameFormat.Length - pos);
				_FileNameWithoutExtension = fileNameFormat.Substring(0, pos);
			}
			else
			{
				_FileExtension = string.Empty;
				_FileNameWithoutExtension = fileNameFormat;
			}
		}

		#region properties

		public string BaseLogsDirectoryPath
		{ get { return _BaseLogsDirectoryPath; } }

		public string LogsSubFolderPathFormat
		{ get { return _logsSubFolderPathFormat; } }

		public string FileNameFormat
		{ get { return _fileNameFormat; } }

		public string FileNameWithoutExtension
		{ get { return _FileNameWithoutExtension; } }

		public string FileExtension
		{ get { return _FileExtension; } }

		public string LogDateFormat
		{
			get { return _LogDateFormat; }
			set { _LogDateFormat = value; }
		}

		public string LogTimeFormat
		{
			get { return _LogTimeFormat; }
			set { _LogTimeFormat = value; }
		}

		/// <summary>
		/// When AppUser is non-empty, the appender adds an APPUSER column to both the header and
		/// each line.
		/// </summary>
		public string AppUser { get; set; }
		public bool WriteLID { get; set; }
		public bool WriteDate { get; set; }
		public bool WriteTime { get; set; }
		public bool WriteSeverity { get; set; }
		public bool WriteUsername { get; set; }
		public bool WriteHostname { get; set; }

		public string MaximumFileSize
		{
			get
			{ return _MaximumFileSize; }
			set
			{
				// The text is parsed before either field is assigned, so a parse failure leaves
				// both the text and byte values unchanged.
				_MaximumFileSizeInBytes = (long)FilesUtils.GetFileSizeInBytes(value);
				_MaximumFileSize = value.Trim();
			}
		}

		public long MaximumFileSizeInBytes
		{ get { return _MaximumFileSizeInBytes; } }

		#endregion

		#region methods

		public object Clone()
		{ return ObjectsUtils.CloneObject<IndentedTabbedFileLogAppenderSettings>(this); }

		#endregion

	}
}
