/*
 * Writes log items as tab-separated lines to text files whose folder and name can hold markers,
 * which are resolved for each item. PersistLog first checks the parent service's level flags. It
 * then renders the line once with GenerateLog and hands it to WriteLogOnFile, retrying on failure.
 * GetLogFilePath picks the target file: it expands the name and sub-folder markers, creates the
 * folder, and moves on to "^n" files once the size limit is passed. A header row is written only
 * when a file is created. Continuation lines of multi-line messages are indented with a prefix
 * cached on first use. Initialize must run before logging, because it supplies the parent service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Logging
{
	public class IndentedTabbedFileLogAppender : ILogAppender
	{
		/// <summary>
		/// Composed markers take the form "&lt;NAME|argument&gt;". The only one handled is
		/// LOG_DATE, whose argument is a .NET date format string.
		/// </summary>
		public static class ComposedMarkers
		{
			public const string LOG_DATE						= "LOG_DATE";
		}

		/// <summary>
		/// Simple markers are matched case-insensitively. The LOG_TYPE constant holds the text
		/// "LOG_LEVEL", so a template must write "&lt;LOG_LEVEL&gt;".
		/// </summary>
		public static class SimpleMarkers
		{
			public const string ID								= "ID";
			public const string LOG_TYPE						= "LOG_LEVEL";
			public const string USERNAME						= "USERNAME";
			public const string HOSTNAME						= "HOSTNAME";
		}

		/// <summary>
		/// One piece of a template. IsFormatted is true for text that was enclosed in angle
		/// brackets and must be resolved as a marker.
		/// </summary>
		protected class FormattedStringSection
		{
			public FormattedStringSection(string value, bool isFormatted)
			{
				this.Value = value;
				this.IsFormatted = isFormatted;
			}

			public string Value { get; set; }
			public bool IsFormatted { get; set; }
		}

		protected bool _Initialized = false;
		protected string _FileHeader = null;
		protected string _IndentedTextFileEmptyLine = null;

		protected string _ID = null;
		protected ILoggingService parentLoggingService = null;
		protected ulong currentFileSize = 0;

		protected IndentedTabbedFileLogAppenderSettings _Settings = null;

		#region properties

		public string ID
		{ get { return _ID; } }

		public bool Initialized
		{ get { return _Initialized; } }

		public IndentedTabbedFileLogAppenderSettings Settings
		{ get { return _Settings; } }

		#endregion
		
		#region constructor
		
		public static IndentedTabbedFileLogAppender GetNew(string baseLogsDirectoryPath, string formattedFileName)
		{
			return new IndentedTabbedFileLogAppender(IndentedTabbedFileLogAppenderSettings.GetNew(baseLogsDirectoryPath, formattedFileName));
		}

		public static IndentedTabbedFileLogAppender GetNew(string baseLogsDirectoryPath, string logFormattedSubFolderPath, string formattedFileName)
		{
			return new IndentedTabbedFileLogAppender(IndentedTabbedFileLogAppenderSettings.GetNew(baseLogsDirectoryPath, logFormattedSubFolderPath, formattedFileName));
		}

		public static IndentedTabbedFileLogAppender GetNew(IndentedTabbedFileLogAppenderSettings settings)
		{
			return new IndentedTabbedFileLogAppender(settings);
		}

		private IndentedTabbedFileLogAppender(IndentedTabbedFileLogAppenderSettings settings)
		{
			if (settings == null)
			{ throw new ArgumentException("Settings parameter cannot be null"); }
			_Settings = settings;
		}

		#endregion

		#region interface implementation

		/// <summary>
		/// A second call throws. The ID stored here is the value substituted for the ID marker and
		/// written in the LID column.
		/// </summary>
		public bool Initialize(ILoggingService loggingService, string appenderID)
		{
			if (_Initialized)
			{ throw new Exception("The appender has been already initialized"); }
			_Initialized = true;
			this.parentLoggingService = loggingService;
			this._ID = appenderID;
			return true;
		}

		/// <summary>
		/// The level checks run outside the try block, so a null item or a missing parent service
		/// throws out of this method. Levels not listed in the switch are always written.
		/// </summary>
		public bool PersistLog(ILogItem logInfo)
		{
			//Check arguments
			switch (logInfo.LogType)
			{
				case LogTypes.Debug:
					if (!parentLoggingService.DebugLogEnabled) { return false; }
					else { break; }

				case LogTypes.Info:
					if (!parentLoggingService.InfoLogEnabled) { return false; }
					else { break; }

				case LogTypes.Warning:
					if (!parentLoggingService.AlertLogEnabled) { return false; }
					else { break; }

				case LogTypes.Error:
					if (!parentLoggingService.ErrorLogEnabled) { return false; }
					else { break; }

				case LogTypes.Fatal:
					if (!parentLoggingService.FatalLogEnabled) { return false; }
					else { break; }
			}

			try
			{
				bool lineWriteOk = false;
				int attemptCount = 1;
				// The line is generated once and reused for every attempt. The path is recomputed
				// on each attempt, so a folder or rollover change takes effect.
				string logLine = this.GenerateLog(logInfo);
				// Up to three attempts, with a 50 ms pause after each failure, for example while
				// another writer holds the file.
				while (!lineWriteOk && attemptCount <= 3)
				{
					if (WriteLogOnFile(GetLogFilePath(logInfo), logLine))
					{ lineWriteOk = true; }
					else
					{
						attemptCount++;
						Thread.Sleep(50);
					}
				}

				if (!lineWriteOk)
				{
					// Fallback: tries the indexed names "~1" through "~100" and stops at the first
					// that accepts the line. The method returns true whether or not one did.
					for (int i = 1; i <= 100; i++)
					{
						if (WriteLogOnFile(GetLogFilePath(logInfo, i), logLine))
						{ break; }
					}
				}
				return true;
			}
			catch (Exception)
			{ return false; }
		}

		/// <summary>
		/// Scans the base directory recursively for files ending in the configured extension; an
		/// empty extension makes the pattern "*". Files whose last write is more than
		/// LogsRetentionsDays before referenceDate are deleted, then empty subfolders are removed.
		/// A missing directory counts as success.
		/// </summary>
		public bool ClearExpiredLogs(DateTime referenceDate)
		{
			try
			{
				DirectoryInfo directory = new DirectoryInfo(_Settings.BaseLogsDirectoryPath);
				if (!directory.Exists)
				{ return true; }

				var targetFiles = directory.GetFiles(string.Format("*{0}", _Settings.FileExtension), SearchOption.AllDirectories);
				foreach (var file in targetFiles)
				{
					var fileAge = referenceDate.Subtract(file.LastWriteTime);
					if (fileAge.TotalDays > parentLoggingService.Settings.LogsRetentionsDays)
					{
						FilesUtils.TryToDelete(file.FullName);
					}
				}
				DirectoriesUtils.TryDeleteEmptiesSubDirectories(directory.FullName);
				return true;
			}
			catch
			{ return false; }
		}

		#endregion

		#region private methods

		private bool WriteLogOnFile(string filePath, string msg)
		{
			try
			{
				bool fileExists = File.Exists(filePath);
				// FileShare.Read lets readers in but makes a concurrent writer fail here, which
				// the caller treats as a retry. The header is added only if the file did not exist
				// before this call opened it.
				using (var fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
				{
					var reader = new StreamReader(fs);

					fs.Seek(0, SeekOrigin.End);
					StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
					if (!fileExists)
					{ writer.WriteLine(this.getFileHeader()); }

					writer.WriteLine(msg);
					writer.Flush();
				}
				return true;
			}
			catch (Exception)
			{ return false; }
		}

		/// <summary>
		/// The column order here must match the field order in GenerateLog, so that each value sits
		/// under its own header.
		/// </summary>
		protected string getFileHeader()
		{
			var sb = new StringBuilder();
			if (_Settings.WriteLID)
			{ sb.Append("[LID]\t"); }
			if (_Settings.WriteDate)
			{ sb.Append("[DATE]\t"); }
			if (_Settings.WriteTime)
			{ sb.Append("[TIME]\t"); }
			if (_Settings.WriteSeverity)
			{ sb.Append("[SEVERITY]\t"); }
			if (_Settings.WriteUsername)
			{ sb.Append("[USERNAME]\t"); }
			if (_Settings.WriteHostname)
			{ sb.Append("[HOSTNAME]\t"); }
			if (!_Settings.AppUser.IsEmpty())
			{ sb.Append("[APPUSER]\t"); }
			sb.Append("[MESSAGE]");

			return sb.ToString();
		}

		/// <summary>
		/// Splits text at angle brackets. "log_&lt;LOG_DATE|yyyyMMdd&gt;_&lt;ID&gt;" gives "log_"
		/// (plain), "LOG_DATE|yyyyMMdd" (marker), "_" (plain) and "ID" (marker). Text before '&lt;'
		/// becomes a plain section and text before '&gt;' becomes a marker section. Empty input
		/// gives an empty array.
		/// </summary>
		protected FormattedStringSection[] parseStringForMarkers(string value)
		{
			if (value.IsEmpty())
			{ return new FormattedStringSection[0]; }

			var list = new List<FormattedStringSection>();
			var sb = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				switch (c)
				{
					case '<':
						list.Add(new FormattedStringSection(sb.ToString(), false));
						sb = new StringBuilder();
						break;
					case '>':
						list.Add(new FormattedStringSection(sb.ToString(), true));
						sb = new StringBuilder();
						break;
					default:
						sb.Append(c);
						break;
				}
			}
			if (sb.Length > 0)
			{ list.Add(new FormattedStringSection(sb.ToString(), false)); }
			return list.ToArray();
		}

		/// <summary>
		/// Runs on every path lookup. The resolved sub-folder is combined under the base directory,
		/// and the directory is created if missing before the path is returned.
		/// </summary>
		protected string tryCreateAndGetsLogsDirectoryPath(ILogItem log)
		{
			string theLogsDirectoryPath = null;
			//Check exist formatted names
			var pos1 = _Settings.LogsSubFolderPathFormat.IndexOf("<");
			if (pos1 < 0)
			{ theLogsDirectoryPath = _Settings.LogsSubFolderPathFormat; }
			else
			{
				var sections = this.parseStringForMarkers(Settings.LogsSubFolderPathFormat);
				var sb = new StringBuilder();
				foreach (var item in sections)
				{
					if (item.IsFormatted)
					{
						var pos2 = item.Value.IndexOf(@"|", StringComparison.OrdinalIgnoreCase);
						if (pos2 >= 0)
						{ sb.Append(getComposedMarkerValue(log, item.Value, pos2)); }
						else
						{ sb.Append(getSimpleMarkerValue(log, item.Value)); }
					}
					else
					{ sb.Append(item.Value); }
				}
				theLogsDirectoryPath = sb.ToString();

			}
			theLogsDirectoryPath = PathsUtils.CombineWinPath(_Settings.BaseLogsDirectoryPath, theLogsDirectoryPath);

			DirectoriesUtils.TryToCreate(theLogsDirectoryPath);

			return theLogsDirectoryPath;
		}

		/// <summary>
		/// Resolves markers in the file name without its extension. A name with no '&lt;' is
		/// returned as it is.
		/// </summary>
		protected string getsBaseLogFileName(ILogItem log)
		{
			string theFileName = null;
			//Check exist formatted names
			var pos1 = _Settings.FileNameWithoutExtension.IndexOf("<");
			if (pos1 < 0)
			{ theFileName = Settings.FileNameWithoutExtension; }
			else
			{
				var sections = this.parseStringForMarkers(Settings.FileNameWithoutExtension);
				var sb = new StringBuilder();
				foreach (var item in sections)
				{
					if (item.IsFormatted)
					{
						var pos2 = item.Value.IndexOf(@"|", StringComparison.OrdinalIgnoreCase);
						if (pos2 >= 0)
						{ sb.Append(getComposedMarkerValue(log, item.Value, pos2)); }
						else
						{ sb.Append(getSimpleMarkerValue(log, item.Value)); }
					}
					else
					{ sb.Append(item.Value); }
				}
				theFileName = sb.ToString();
			}
			return theFileName;
		}

		/// <summary>
		/// An unrecognised marker returns its own text, without the brackets.
		/// </summary>
		protected string getSimpleMarkerValue(ILogItem log, string value)
		{
			switch (value.ToUpper())
			{
				case SimpleMarkers.ID:
					return ID;
				case SimpleMarkers.LOG_TYPE:
					return log.LogType.ToString();
				case SimpleMarkers.USERNAME:
					return Environment.UserName;
				case SimpleMarkers.HOSTNAME:
					return Environment.MachineName;
			}
			return value;
		}

		/// <summary>
		/// For "LOG_DATE|yyyyMMdd" with the bar at index 8, the left part is "LOG_DATE" and the
		/// right part is "yyyyMMdd". The item's time is formatted with the invariant culture.
		/// </summary>
		protected string getComposedMarkerValue(ILogItem log, string value, int groupMarkerIndex)
		{
			string leftPart = value.Substring(0, groupMarkerIndex);
			string rightPart = value.Substring(groupMarkerIndex + 1, value.Length - groupMarkerIndex - 1);
			switch (leftPart.ToUpper())
			{
				case ComposedMarkers.LOG_DATE:
					return log.DateAndTime.ToString(rightPart, CultureInfo.InvariantCulture);
			}
			return value;
		}

		protected string GetLogFilePath(ILogItem logItem)
		{
			return GetLogFilePath(logItem, null);
		}

		/// <summary>
		/// With name "app" and extension ".log", the candidate is "app.log". If that file exists
		/// and is larger than MaximumFileSizeInBytes, the next candidates are "app^1.log",
		/// "app^2.log" and so on. With logIndex 3, the base becomes "app~3", giving "app~3.log" and
		/// then "app~3^1.log". A file exactly at the limit is still used.
		/// </summary>
		protected string GetLogFilePath(ILogItem logItem, int? logIndex)
		{
			string fileName = this.getsBaseLogFileName(logItem);
			if (logIndex.HasValue)
			{ fileName = string.Format("{0}~{1}", fileName, logIndex.Value.ToString()); }

			string theLogsDirecotryPath = this.tryCreateAndGetsLogsDirectoryPath(logItem);
			FileInfo file = new FileInfo(PathsUtils.CombineWinPath(theLogsDirecotryPath, string.Format("{0}{1}", fileName, _Settings.FileExtension)));
			int counter = 1;
			while (file.Exists && file.Length > _Settings.MaximumFileSizeInBytes)
			{
				file = new FileInfo(PathsUtils.CombineWinPath(theLogsDirecotryPath, string.Format("{0}^{1}{2}", fileName, counter.ToString(), _Settings.FileExtension)));
				counter++;
			}
			return file.FullName;
		}

		/// <summary>
		/// Builds tab-terminated fields in the same order as getFileHeader, followed by the
		/// message. The result has no trailing newline unless the message spans several lines.
		/// </summary>
		protected string GenerateLog(ILogItem log)
		{
			StringBuilder sb = new StringBuilder();
			if (_Settings.WriteLID)
			{ sb.AppendFormat("{0}\t", _ID); }
			if (_Settings.WriteDate)
			{ sb.AppendFormat("{0}\t", log.DateAndTime.ToString(_Settings.LogDateFormat)); }
			if (_Settings.WriteTime)
			{ sb.AppendFormat("{0}\t", log.DateAndTime.ToString(_Settings.LogTimeFormat)); }
			if (_Settings.WriteSeverity)
			{
				// "INFO " carries a trailing space, so every severity label is five characters
				// wide.
				switch (log.LogType)
				{
					case LogTypes.Debug:
						sb.Append("DEBUG\t");
						break;
					case LogTypes.Info:
						sb.Append("INFO \t");
						break;
					case LogTypes.Warning:
						sb.Append("ALERT\t");
						break;
					case LogTypes.Error:
						sb.Append("ERROR\t");
						break;
					case LogTypes.Fatal:
						sb.Append("FATAL\t");
						break;
				}
			}
			if (_Settings.WriteUsername)
			{ sb.AppendFormat("{0}\t", System.Security.Principal.WindowsIdentity.GetCurrent().Name); }
			if (_Settings.WriteHostname)
			{ sb.AppendFormat("{0}\t", Environment.MachineName); }
			if (!_Settings.AppUser.IsEmpty())
			{ sb.AppendFormat("{0}\t", _Settings.AppUser); }

			string logMessage;
			// Context data is placed in brackets on its own line ahead of the message, which
			// forces the multi-line path below.
			if (!log.ContextData.IsEmpty())
			{ logMessage = string.Format("[{0}]{1}{2}", log.ContextData, "\r\n", log.Message.NotNull()); }
			else
			{ logMessage = log.Message; }

			// Splits on '\n', drops empty entries, and strips '\r' and surrounding spaces from
			// each piece. The first piece ends the row. Each later piece is prefixed with the
			// blank indent so it lines up under the message column.
			if (logMessage.IndexOf("\r") >= 0 || logMessage.IndexOf("\n") >= 0)
			{
				string[] lines = logMessage.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				sb.AppendLine(lines[0].Replace("\r", string.Empty).Trim());
				for (int i = 1; i <= lines.GetUpperBound(0); i++)
				{
					lines[i] = lines[i].Replace("\r", string.Empty).Trim();
					sb.AppendFormat("{0}{1}\r\n", indentedTextFileEmptyLine, lines[i]);
				}
			}
			else
			{ sb.Append(logMessage.Trim()); }
			return sb.ToString();
		}

		/// <summary>
		/// Built once by rendering a debug item made from two empty strings through GenerateLog.
		/// Every non-tab character is replaced with a space, so the prefix has the same tab
		/// positions as a real line's fields.
		/// </summary>
		private string indentedTextFileEmptyLine
		{
			get
			{
				if (this._IndentedTextFileEmptyLine == null)
				{
					string auxLine = GenerateLog(LogItem.GetNewAsDebug(string.Empty, string.Empty));
					StringBuilder sb = new StringBuilder();
					foreach (var c in auxLine.ToCharArray())
					{
						if (c != '\t') { sb.Append(' '); }
						else { sb.Append('\t'); }
					}
					_IndentedTextFileEmptyLine = sb.ToString();
				}
				return _IndentedTextFileEmptyLine;
			}
		}

		#endregion

	}
}
