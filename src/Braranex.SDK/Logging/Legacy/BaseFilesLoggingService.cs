/*
 * Writes log entries as text into files under a configured directory, while subclasses decide the
 * layout of each entry and of the file header. Append drops levels that are disabled in settings
 * and formats the entry through GenerateLog. It then either writes the entry at once or adds it to
 * logsCache, which Flush empties on a timer, when the tracked size reaches the limit, or when the
 * path computed for now no longer matches currentFile. Flush may then call ArchiveLogs, which
 * moves oversized files to new names containing "^" and recomputes the current file. ClearOldLogs
 * deletes matching files by age, at construction or in Dispose, depending on CleanModality.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Collections.Concurrent;
using Braranex.SDK.CommonsUtils;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;

namespace Braranex.SDK.Logging.Legacy
{
    /// <summary>
    /// Subclasses supply only GenerateFileHeader and GenerateLog; queuing, file naming, writing,
    /// rolling and cleanup all happen here.
    /// </summary>
    public abstract class BaseFilesLoggingService : IFileLoggingService, IDisposable
    {
        #region Enum Definitions

        /// <summary>
        /// Units read by GetFileSizeInBytes; each step multiplies by 1024.
        /// </summary>
        public enum FileSizeFormats
        {
            B,
            Kb,
            Mb,
            Gb,
        }

        /// <summary>
        /// Size and Composite archive once the tracked size reaches MaximumFileSizeInBytes; Date
        /// and Composite put a formatted date in the file name, so a new file starts when that
        /// formatted date changes.
        /// </summary>
        public enum LogFileRollingStyles
        {
            None,
            Size,
            Date,
            Composite,
        }

        /// <summary>
        /// Selects which of the three date formats in settings GetFilePath puts into the file name.
        /// </summary>
        public enum LogFilePerDateRollingStyles
        {
            Daily = 1,
            Monthly,
            Yearly,
        }

        /// <summary>
        /// OnInitialization and OnDispose make the constructor or Dispose call ClearOldLogs; with
        /// Manual it runs only when called directly.
        /// </summary>
        public enum CleanModalities
        {
            Manual,
            OnInitialization,
            OnDispose,
            OnTimer,
        }

        protected enum LogTypes
        {
            DebugLog = -1,
            InfoLog = 0,
            WarnLog = 1,
            ErrorLog = 2,
            FatalError = 3
        }

        /// <summary>
        /// DateAndTime is captured at construction, so a path built with GetFilePath(log) reflects
        /// when the entry was created, not when it is written.
        /// </summary>
        protected class LogInfo
        {
            public LogTypes LogType;
            public string Message;
            public DateTime DateAndTime;
            /// <summary>
            /// Set by Append from GenerateLog before the entry is queued; the file writers use this
            /// text, not Message.
            /// </summary>
            public string LogStringRepresentation;

            public LogInfo(LogTypes LogType, string Message)
            {
                this.LogType = LogType;
                this.Message = Message;
                this.DateAndTime = DateTime.Now;
            }
        }

        #endregion Enum Definitions

        #region Attributes

        protected bool isDisposed;
        /// <summary>
        /// Set at the start of Dispose so a second call made while Dispose is still waiting returns
        /// at once.
        /// </summary>
        protected bool isDisposing;

        //protected
        protected BaseFilesLoggingServiceSettings _Settings;
        /// <summary>
        /// Holds entries between Append and Flush; the concurrent queue lets callers enqueue while
        /// the timer thread dequeues.
        /// </summary>
        protected ConcurrentQueue<BaseFilesLoggingService.LogInfo> logsCache = new ConcurrentQueue<LogInfo>();
        /// <summary>
        /// True for the whole run of Flush; another Flush that sees it returns without writing, and
        /// Dispose waits for it to clear.
        /// </summary>
        protected bool flushInProgress;
        protected bool archivingInProgress;
        protected System.Timers.Timer FlushTimer;
        protected DirectoryInfo logFilesDirectory;
        protected string _LoggerIdentifier;
        protected string _FileHeader;
        protected string _IndentedTextFileEmptyLine;
        protected FileInfo currentFile;
        /// <summary>
        /// Starts from the file length in InitializeCurrentFile and grows by the UTF-8 byte count
        /// of each formatted entry in Append, whether that entry is written or still queued;
        /// headers and line breaks are not counted.
        /// </summary>
        protected ulong currentFileSize;
        /// <summary>
        /// Produced once per current file by InitializeCurrentFile and written by WriteLogOnFile
        /// only when it creates a file.
        /// </summary>
        protected string currentFileHeader;
        protected string replacementStringWhenEqualToFieldsSeparator;

        #endregion Attributes

        #region Abstract Methods

        protected abstract string GenerateFileHeader();
        protected abstract string GenerateLog(BaseFilesLoggingService.LogInfo log);

        #endregion Abstract Methods

        #region Constructor And Destructor

        /// <summary>
        /// Initialize a BaseFilesLoggingService
        /// </summary>
        /// <param name="settings"></param>
        protected BaseFilesLoggingService(BaseFilesLoggingServiceSettings settings)
        {

            if (settings == null)
            {
                throw new System.ArgumentException("The parameter settings cannot be null");
            }

            // All later reads go through the object returned by settings.Clone(), not the caller's
            // instance.
            this._Settings = (BaseFilesLoggingServiceSettings)settings.Clone();
            this._LoggerIdentifier = BaseFilesLoggingService.GetLoggerIdentifier();

            // This calls the GenerateFileHeader override, which runs before the derived
            // constructor's body, so that override cannot depend on fields the subclass sets in
            // its constructor.
            this.InitializeCurrentFile();

            // System.Timers.Timer takes milliseconds; without AutoFlush the timer never starts,
            // and queued entries reach disk only when Append triggers Flush or when Flush or
            // Dispose is called.
            this.FlushTimer = new System.Timers.Timer(_Settings.LogsQueueExpiration);
            if (this._Settings.AutoFlush)
            {
                this.FlushTimer.Elapsed += FlushTimer_Elapsed;
                this.FlushTimer.Start();
            }

            // Failures to create the directory are ignored; writes to a missing folder then fail
            // inside WriteLogOnFile and go through the retry path in AppendLogOnFile.
            try
            {
                if (!StringExtensions.IsEmpty(_Settings.LogDirPath) && !System.IO.Directory.Exists(_Settings.LogDirPath))
                {
                    System.IO.Directory.CreateDirectory(_Settings.LogDirPath);
                }
            }
            catch { }

            this.logFilesDirectory = new System.IO.DirectoryInfo(_Settings.LogDirPath);
            if (this._Settings.CleanModality == BaseFilesLoggingService.CleanModalities.OnInitialization)
            {
                ClearOldLogs();
            }

        }

        /// <summary>
        /// Stops the timer, waits for any running Flush, writes every queued entry, then optionally
        /// clears old logs.
        /// </summary>
        public void Dispose()
        {

            // Repeated or re-entrant calls return without doing anything.
            if (this.isDisposing)
            {
                return;
            }

            if (this.isDisposed)
            {
                return;
            }
            

            isDisposing = true;
            
            this.FlushTimer.Stop();
            // Flush returns at once while flushInProgress is set, so Flush(true) could skip the
            // pending entries if this loop did not wait for the 250 ms checks to see the flag
            // clear.
            while (this.flushInProgress)
            {
                System.Threading.Thread.Sleep(250);
            }
            Flush(true);

            if (this._Settings.CleanModality == BaseFilesLoggingService.CleanModalities.OnDispose)
            {
                ClearOldLogs();
            }

            logsCache = null;

            this.isDisposed = true;
            this.isDisposing = true;
        }
        #endregion Constructor And Destructor

        #region Properties

        /// <summary>
        /// Five-character tag built once in the constructor by GetLoggerIdentifier.
        /// </summary>
        public string LoggerIdentifier
        {
            get { return this._LoggerIdentifier; }
        }

        /// <summary>
        /// Entries queued but not yet written; stays 0 when DoNotUseQueue sends entries straight to
        /// the file.
        /// </summary>
        public int CachePendingLogs
        {
            get { return this.logsCache.Count; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// These read the same settings Append checks before it drops an entry.
        /// </summary>
        public bool DebugLogEnabled
        {
            get { return _Settings.AppendDebugLogs; }
        }

        public bool InfoLogEnabled
        {
            get { return _Settings.AppendInfoLogs; }
        }

        /// <summary>
        /// Reports the warn setting, because the Alert methods create WarnLog entries.
        /// </summary>
        public bool AlertLogEnabled
        {
            get { return _Settings.AppendWarnLogs; }
        }

        public bool ErrorLogEnabled
        {
            get { return _Settings.AppendErrorLogs; }
        }

        public bool FatalLogEnabled
        {
            get { return _Settings.AppendFatalLogs; }
        }


        public virtual void AppendDebug(string msg)
        {
            this.Append(new LogInfo(LogTypes.DebugLog, msg));
        }

        /// <summary>
        /// The params array goes to string.Format, so a format string that does not match its
        /// arguments throws to the caller before anything is queued.
        /// </summary>
        public virtual void AppendFormatDebug(string msg, params string[] paramsList)
        {
            this.Append(new LogInfo(LogTypes.DebugLog, string.Format(msg, paramsList)));
        }

        /// <summary>
        /// With logMethodName true, the caller's full type name and method name are put in brackets
        /// on their own line before msg, for example "[MyApp.Worker.Run]\r\nmsg".
        /// </summary>
        public virtual void AppendDebug(string msg, bool logMethodName)
        {
            this.Append(new LogInfo(LogTypes.DebugLog, logMethodName ? string.Format("[{0}]\r\n{1}", GetPreviousMethodName(MethodBase.GetCurrentMethod()), msg) : msg));
        }


        public virtual void AppendInfo(string msg)
        {
            this.Append(new LogInfo(LogTypes.InfoLog, msg));
        }

        public virtual void AppendFormatInfo(string msg, params string[] paramsList)
        {
            this.Append(new LogInfo(LogTypes.InfoLog, string.Format(msg, paramsList)));
        }


        public virtual void AppendAlert(string msg)
        {
            this.Append(new LogInfo(LogTypes.WarnLog, msg));
        }

        public virtual void AppendFormatAlert(string msg, params string[] paramsList)
        {
            this.Append(new LogInfo(LogTypes.WarnLog, string.Format(msg, paramsList)));
        }

        /// <summary>
        /// Unlike AppendFormatError, this overload always adds the calling method's name as a
        /// prefix.
        /// </summary>
        public virtual void AppendError(string msg)
        {

            Append(new LogInfo(LogTypes.ErrorLog, string.Format("[{0}]\r\n{1}", GetPreviousMethodName(MethodBase.GetCurrentMethod()), msg)));
        }

        public virtual void AppendFormatError(string msg, params string[] paramsList)
        {
            this.Append(new LogInfo(LogTypes.ErrorLog, string.Format(msg, paramsList)));
        }

        /// <summary>
        /// A null exception produces no entry; the text is Ex.ToString(), which includes the type,
        /// the message and the stack trace.
        /// </summary>
        public virtual void AppendError(System.Exception Ex)
        {
            if (Ex == null)
            {
                return;
            }
            string methodName = GetPreviousMethodName(MethodBase.GetCurrentMethod());
            this.Append(new LogInfo(LogTypes.ErrorLog, string.Format("[{0}]\r\n{1}", methodName, Ex.ToString())));
        }

        /// <summary>
        /// When Ex is null, msg is dropped as well, because the method returns before anything is
        /// formatted.
        /// </summary>
        public virtual void AppendError(string msg, System.Exception Ex)
        {
            if (Ex == null)
            {
                return;
            }
            string methodName = GetPreviousMethodName(MethodBase.GetCurrentMethod());
            this.Append(new LogInfo(LogTypes.ErrorLog, string.Format("[{0}]\r\n{1}\r\n{2}", methodName, msg, Ex.ToString())));
        }

        /// <summary>
        /// Same prefix scheme as AppendError(string): the caller's method name in brackets, then
        /// the message.
        /// </summary>
        public virtual void AppendFatal(string msg)
        {
            this.Append(new LogInfo(LogTypes.FatalError, string.Format("[{0}]\r\n{1}", GetPreviousMethodName(MethodBase.GetCurrentMethod()), msg)));
        }

        public virtual void AppendFormatFatal(string msg, params string[] paramsList)
        {
            this.Append(new LogInfo(LogTypes.FatalError, string.Format(msg, paramsList)));
        }


        /// <summary>
        /// Returns without logging on a null exception, as AppendError(Exception) does.
        /// </summary>
        public virtual void AppendFatal(System.Exception Ex)
        {
            if (Ex == null)
            {
                return;
            }
            string methodName = GetPreviousMethodName(MethodBase.GetCurrentMethod());
            this.Append(new LogInfo(LogTypes.FatalError, string.Format("[{0}]\r\n{1}", methodName, Ex.ToString())));
        }

        public virtual void AppendFatal(string msg, System.Exception Ex)
        {
            if (Ex == null)
            {
                return;
            }
            string methodName = GetPreviousMethodName(MethodBase.GetCurrentMethod());
            this.Append(new LogInfo(LogTypes.FatalError, string.Format("[{0}]\r\n{1}\r\n{2}", methodName, msg, Ex.ToString())));
        }


        /// <summary>
        /// The leading digits are the number, and the trimmed remainder is the unit (b, kb, mb or
        /// gb, in any case); with no unit, Mb is assumed. For example, "10 KB" gives 10 × 1024 =
        /// 10240, and "512" gives 512 × 1048576 = 536870912.
        /// </summary>
        public static ulong GetFileSizeInBytes(string FileSize)
        {
            ulong size = 0;
            FileSizeFormats format = FileSizeFormats.Mb;

            if (FileSize == null || FileSize.Trim().Length == 0)
            {
                throw new System.ArgumentException("FileSize parameter cannot be null or empty");
            }

            var chars = FileSize.ToCharArray();

            int firstStrIndex = -1;

            // Stops at the first non-digit, so a leading space or sign leaves the number empty and
            // TryParse throws, and "1.5Mb" splits into "1" and ".5Mb", which fails as a unit.
            for (int i = 0; i < chars.Length; i++)
            {
                if (!char.IsDigit(chars[i]))
                {
                    firstStrIndex = i;
                    break;
                }
            }

            string number;
            string strFormat;

            if (firstStrIndex < 0)
            {
                number = FileSize;
                strFormat = "Mb";
            }
            else
            {
                number = FileSize.Substring(0, firstStrIndex).Trim();
                strFormat = FileSize.Substring(firstStrIndex, FileSize.Length - firstStrIndex).Trim();
            }

            if (!ulong.TryParse(number, out size))
            {
                throw new System.ArgumentException("Invalid size exception");
            }


            switch (strFormat.ToLower())
            {
                case "b":
                    format = BaseFilesLoggingService.FileSizeFormats.B;
                    break;
                case "kb":
                    format = BaseFilesLoggingService.FileSizeFormats.Kb;
                    break;
                case "mb":
                    format = BaseFilesLoggingService.FileSizeFormats.Mb;
                    break;
                case "gb":
                    format = BaseFilesLoggingService.FileSizeFormats.Gb;
                    break;
                default:
                    throw new System.ArgumentException("Invalid size format exception");
            }

            return GetFileSizeInBytes(size, format);

        }

        /// <summary>
        /// A size of zero returns 0; otherwise the size is multiplied by a power of 1024, for
        /// example 3 Gb gives 3 × 1073741824 = 3221225472.
        /// </summary>
        public static ulong GetFileSizeInBytes(ulong FileSize, FileSizeFormats FileSizeFormat)
        {
            ulong size = 0;

            if (FileSize <= 0)
            {
                return 0;
            }

            switch (FileSizeFormat)
            {
                case FileSizeFormats.B:
                    size = FileSize;
                    break;
                case FileSizeFormats.Kb:
                    size = FileSize * 1024;
                    break;
                case FileSizeFormats.Mb:
                    size = FileSize * (ulong)Math.Pow(1024, 2);
                    break;
                case FileSizeFormats.Gb:
                    size = FileSize * (ulong)Math.Pow(1024, 3);
                    break;
                default:
                    throw new System.Exception("Unsupported file size format");
            }

            return size;

        }

        /// <summary>
        /// Writes queued entries, at most MaxDequeuedLogPerFlush unless flushAll is true, then
        /// decides whether the current file must be archived.
        /// </summary>
        public void Flush(bool flushAll)
        {

            //senza coda i log sono gia' sul file, ma resta da verificare il rolling
            if (flushInProgress || (logsCache.Count == 0 && !this._Settings.DoNotUseQueue))
            {
                return;
            }

            flushInProgress = true;

            try
            {

                int flushedLogs = 0;
                int maxIterations = _Settings.MaxDequeuedLogPerFlush;

                LogInfo log;
                // If TryDequeue fails because another thread emptied the queue, flushedLogs does
                // not grow, and the Count test then ends the loop.
                while (logsCache.Count > 0 && (flushAll || flushedLogs < maxIterations))
                {

                    if (logsCache.TryDequeue(out log))
                    {
                        this.AppendLogOnFile(log);
                        flushedLogs++;
                    }

                }

                bool archive = false;

                // Size and Composite archive once the tracked size reaches the limit; otherwise,
                // archiving happens when the path computed for now differs from currentFile, for
                // example when a daily date format produces a new name.
                if (this._Settings.RollingStyle != BaseFilesLoggingService.LogFileRollingStyles.None)
                {
                    if (this._Settings.RollingStyle != BaseFilesLoggingService.LogFileRollingStyles.Date
                        && currentFileSize >= this._Settings.MaximumFileSizeInBytes)
                    {
                        archive = true;
                    }
                    else
                    {
                        if (!GetFilePath().IsEqual(currentFile.FullName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            archive = true;
                        }
                    }
                }

                if (archive)
                {
                    // flushAll becomes archiveEntireFolder, so timer flushes examine only the
                    // current file, while full flushes scan every matching file in the folder.
                    ArchiveLogs(flushAll);
                }

            }
            finally
            {
                flushInProgress = false;
            }

        }

        public void ArchiveLogs(bool archiveEntireFolder)
        {

            // A call made while archiving is already running returns without doing anything.
            if (archivingInProgress)
            {
                return;
            }

            if (this._Settings.RollingStyle == BaseFilesLoggingService.LogFileRollingStyles.None)
            {
                return;
            }

            try
            {

                this.archivingInProgress = true;

                this.logFilesDirectory.Refresh();

                if (!this.logFilesDirectory.Exists)
                {
                    return;
                }

                string searchPattern = null;
                FileInfo[] logFiles;

                // With prefix "app", suffix "_log" and extension ".txt", Size searches
                // "app_log*.txt", and Date or Composite search "app*_log*.txt" so the date part
                // between prefix and suffix matches.
                if (archiveEntireFolder)
                {

                    switch (this._Settings.RollingStyle)
                    {
                        case BaseFilesLoggingService.LogFileRollingStyles.Size:
                            searchPattern = string.Format("{0}{1}*{2}", new object[] { this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension });
                            break;
                        case BaseFilesLoggingService.LogFileRollingStyles.Date:
                        case BaseFilesLoggingService.LogFileRollingStyles.Composite:
                            searchPattern = string.Format("{0}*{1}*{2}", new object[] { this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension });
                            break;
                        default:
                            throw new System.Exception("Unsupported LogFileRollingStyles");
                    }

                    logFiles = this.logFilesDirectory.GetFiles(searchPattern, System.IO.SearchOption.TopDirectoryOnly);

                }
                else
                {
                    logFiles = new FileInfo[] { this.currentFile };
                }



                foreach (var logFile in logFiles)
                {

                    //if exceeded file size add progresive file i.e. move file to file_N
                    if ((ulong)logFile.Length > this._Settings.MaximumFileSizeInBytes && logFile.Name.IndexOf("^") == -1)
                    {

                        // When the configured Extension ends with the file's own extension (for
                        // example ".log.txt" against ".txt"), the whole configured extension is
                        // what TrimEnd removes before "^" is appended.
                        string fileExtension = _Settings.Extension.EndsWith(logFile.Extension, StringComparison.CurrentCultureIgnoreCase) ? _Settings.Extension : logFile.Extension;

                        string tFileName = logFile.Name.TrimEnd(fileExtension, StringComparison.CurrentCultureIgnoreCase) + "^";
                        // FilesUtils chooses a name that does not yet exist in the log directory;
                        // moving the file there frees the original name for new writes.
                        tFileName = FilesUtils.GetNotExistentFileName(this.logFilesDirectory.FullName, tFileName, "", fileExtension, FilesUtils.NotExistentFileNameIdentifiers.ByIndex);
                        logFile.MoveTo(PathsUtils.CombineWinPath(new string[] { this.logFilesDirectory.FullName, tFileName }));

                    }
                }

               // Recomputing the current file is what moves Date and Composite logging to the new
               // date's file even when nothing was renamed; after a rename, the file is missing,
               // so the size restarts at 0 and a header is written again.
               this.InitializeCurrentFile();

            }
            finally
            {
                this.archivingInProgress = false;
            }


        }

        /// <summary>
        /// Returns true when the directory is missing or every old file was deleted, and false on
        /// any exception; files deleted before the failure stay deleted.
        /// </summary>
        public bool ClearOldLogs()
        {

            bool ok;

            try
            {

                DirectoryInfo dirLogs = new DirectoryInfo(this._Settings.LogDirPath);
                if (!dirLogs.Exists)
                {
                    return true;
                }

                string searchPattern = null;

                switch (this._Settings.RollingStyle)
                {
                    // None uses the same pattern as Size because neither puts a date into the file
                    // name.
                    case BaseFilesLoggingService.LogFileRollingStyles.None:
                    case BaseFilesLoggingService.LogFileRollingStyles.Size:
                        searchPattern = string.Format("{0}{1}*{2}", new object[] { this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension });
                        break;
                    case BaseFilesLoggingService.LogFileRollingStyles.Date:
                    case BaseFilesLoggingService.LogFileRollingStyles.Composite:
                        searchPattern = string.Format("{0}*{1}*{2}", new object[] { this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension });
                        break;
                    default:
                        throw new System.Exception("Unsupported LogFileRollingStyles");
                }

                FileInfo[] logFiles = this.logFilesDirectory.GetFiles(searchPattern, System.IO.SearchOption.TopDirectoryOnly);

                DateTime now = DateTime.Now;

                // Old files are collected first and deleted afterwards, outside the scan.
                List<FileInfo> filesToBeRemoved = new List<FileInfo>();

                foreach (FileInfo logFile in logFiles)
                {

                    // Age is measured in fractional days since LastWriteTime; with a duration of
                    // 7, a file last written 7.5 days ago is deleted. The pattern also matches the
                    // current file, so it is deleted too if it has not been written for that long.
                    if (now.Subtract(logFile.LastWriteTime).TotalDays > this._Settings.DailyRolledLogsDuration)
                    {
                        filesToBeRemoved.Add(logFile);
                    }

                }

                foreach (FileInfo logFile in filesToBeRemoved)
                {
                    logFile.Delete();
                }


                ok = true;

            }
            catch (Exception)
            {
                ok = false;
            }

            return ok;

        }

        /// <summary>
        /// Returns null before the first write creates the file, which happens with a queued logger
        /// until its first Flush.
        /// </summary>
        public string GetCurrentLogFilePath()
        {

            if (this.currentFile == null)
            {
                return null;
            }

            this.currentFile.Refresh();

            if (!this.currentFile.Exists)
            {
                return null;
            }

            return this.currentFile.FullName;

        }

        #endregion Public Methods

        #region Private And Protected Methods

        protected string GetFilePath()
        {
            return this.GetFilePath(DateTime.Now, null);
        }

        protected string GetFilePath(BaseFilesLoggingService.LogInfo log)
        {
            return this.GetFilePath(log == null ? DateTime.Now : log.DateAndTime, null);
        }

        protected string GetFilePath(BaseFilesLoggingService.LogInfo log, int? logIndex)
        {
            return this.GetFilePath(log == null ? DateTime.Now : log.DateAndTime, logIndex);
        }

        /// <summary>
        /// Builds prefix + optional date + suffix with an optional "~index" + extension under
        /// LogDirPath. For example, Size style with "app", "_log", ".txt" and index 3 gives
        /// "app_log~3.txt".
        /// </summary>
        protected string GetFilePath(DateTime logDate, int? logIndex)
        {

            string fileName = string.Empty;

            // Only the fallback writes in AppendLogOnFile pass an index.
            string strFileSuffixIndex = logIndex.HasValue ? string.Format("{0}~{1}", new object[] { this._Settings.FileSuffix, logIndex.Value.ToString() }) : this._Settings.FileSuffix;

            switch (_Settings.RollingStyle)
            {
                case LogFileRollingStyles.None:
                case LogFileRollingStyles.Size:
                    fileName = string.Format("{0}{1}{2}"
                        , new object[] { this._Settings.FilePrefix, strFileSuffixIndex, this._Settings.Extension });
                    break;
                case LogFileRollingStyles.Date:
                case LogFileRollingStyles.Composite:

                    switch (_Settings.DateRollingStyles)
                    {
                        case BaseFilesLoggingService.LogFilePerDateRollingStyles.Daily:
                            fileName = string.Format("{0}{1}{2}{3}"
                                , new object[] { this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleDailyFormat), strFileSuffixIndex, this._Settings.Extension });
                            break;
                        case BaseFilesLoggingService.LogFilePerDateRollingStyles.Monthly:
                            fileName = string.Format("{0}{1}{2}{3}"
                                , new object[] { this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleMonthlyFormat), strFileSuffixIndex, this._Settings.Extension });
                            break;
                        case BaseFilesLoggingService.LogFilePerDateRollingStyles.Yearly:
                            fileName = string.Format("{0}{1}{2}{3}"
                                , new object[] { this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleYearlyFormat), strFileSuffixIndex, this._Settings.Extension });
                            break;
                    }

                    break;

                default:
                    throw new Exception("Unsupported LogFileRollingStyles");

            }

            // The full path matches the form of currentFile.FullName, which the path comparisons
            // in Flush and Append depend on.
            return Path.GetFullPath(PathsUtils.CombineWinPath(new string[] { this._Settings.LogDirPath, fileName }));

        }
        /// <summary>
        /// Runs in the constructor and at the end of ArchiveLogs, and must run before any write,
        /// since WriteLogOnFile reads currentFile and currentFileHeader.
        /// </summary>
        protected void InitializeCurrentFile()
        {

            this.currentFile = new System.IO.FileInfo(GetFilePath());

            this.currentFileSize = (ulong)(this.currentFile.Exists ? this.currentFile.Length : 0);

            this.currentFileHeader = GenerateFileHeader();
        }
        protected virtual void Append(LogInfo log)
        {

            // Null entries and empty messages are dropped before any filtering or formatting.
            if (log == null || StringExtensions.IsEmpty(log.Message))
            {
                return;
            }

            if (log.LogType == LogTypes.DebugLog && !_Settings.AppendDebugLogs)
            {
                return;
            }

            if (log.LogType == LogTypes.ErrorLog && !_Settings.AppendErrorLogs)
            {
                return;
            }

            if (log.LogType == LogTypes.FatalError && !_Settings.AppendFatalLogs)
            {
                return;
            }

            if (log.LogType == LogTypes.InfoLog && !_Settings.AppendInfoLogs)
            {
                return;
            }

            if (log.LogType == LogTypes.WarnLog && !_Settings.AppendWarnLogs)
            {
                return;
            }

            // GenerateLog runs on the calling thread, before the entry is queued.
            var msg = GenerateLog(log);

            log.LogStringRepresentation = msg;

            if (this._Settings.DoNotUseQueue)
            {
                AppendLogOnFile(log);
            }
            else
            {
                this.logsCache.Enqueue(log);
            }

            // Queued entries count as well, so the limit can trigger before their bytes reach the
            // disk.
            this.currentFileSize += (ulong)Encoding.UTF8.GetByteCount(msg);

            // Both branches call Flush(true), which writes everything pending and then archives.
            // For example, with a limit of 1048576 and 1048000 bytes tracked, a 600-byte entry
            // brings the total to 1048600 and forces the flush.
            if (this.currentFileSize >= this._Settings.MaximumFileSizeInBytes)
            {
                Flush(true);
            }
            else
            {
                if (!this.GetFilePath().IsEqual(currentFile.FullName, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.Flush(true);
                }
            }

        }

        /// <summary>
        /// Tries the current file three times, 50 ms apart, then tries indexed sibling files "~1"
        /// through "~100" and stops at the first success; if every attempt fails, the entry is
        /// dropped without an error.
        /// </summary>
        protected virtual void AppendLogOnFile(LogInfo log)
        {

            bool ok = false;
            int attemptIterations = 1;

            while (!ok && attemptIterations <= 3)
            {

                if (WriteLogOnFile(this.currentFile.FullName, log.LogStringRepresentation))
                {
                    ok = true;
                }
                else
                {
                    attemptIterations++;
                    Thread.Sleep(50);
                }
            }

            if (!ok)
            {

                for (int index = 1; index <= 100; index++)
                {
                    if (WriteLogOnFile(this.GetFilePath(log, index), log.LogStringRepresentation))
                    {
                        break;
                    }
                }

            }

        }


        /// <summary>
        /// Returns false on any exception so AppendLogOnFile can retry; the header is written only
        /// when the file did not exist before it was opened.
        /// </summary>
        private bool WriteLogOnFile(string filePath, string msg)
        {


            try
            {

                bool isNewFile = !System.IO.File.Exists(filePath);

                // FileShare.Read lets other processes read the file while it is open, but not
                // write to it.
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read))
                {

                    fs.Seek(0, System.IO.SeekOrigin.End);
                    var writer = new StreamWriter(fs, Encoding.UTF8);

                    if (isNewFile)
                    {
                        writer.WriteLine(this.currentFileHeader);
                    }

                    writer.WriteLine(msg);

                    // The writer is never disposed, so without this flush its buffered text would
                    // be lost when the using block closes the stream.
                    writer.Flush();

                }

                return true;

            }
            catch (System.Exception)
            {
                return false;
            }

        }


        /// <summary>
        /// Searches the stack for the frame of currentMethod, which is the public Append method
        /// that called this, and returns the type and name from the next frame up, which is its
        /// caller. Returns an empty string if that frame is not found or an exception occurs.
        /// </summary>
        private static string GetPreviousMethodName(MethodBase currentMethod)
        {
            string name = string.Empty;
            try
            {

                System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace(true);

                for (int index = 0; index <= t.FrameCount - 1; index++)
                {

                    System.Diagnostics.StackFrame currentStackFrame = t.GetFrame(index);
                    System.Reflection.MethodBase m = currentStackFrame.GetMethod();

                    if (object.ReferenceEquals(m, currentMethod))
                    {

                        if (index + 1 > t.FrameCount) { break; }
                        System.Diagnostics.StackFrame previousStackFrame = t.GetFrame(index + 1);
                        System.Reflection.MethodBase previousMethod = previousStackFrame.GetMethod();
                        name = previousMethod.ReflectedType.ToString() + "." + previousMethod.Name;
                        break;

                    }
                }



            }
            catch
            {
                return string.Empty;
            }

            return name;

        }

        /// <summary>
        /// Hashes the process id joined with a new GUID, takes the absolute value and forces it to
        /// five characters: 42 becomes "***42", and 123456789 becomes "12389". If anything fails,
        /// "-----" is returned.
        /// </summary>
        private static string GetLoggerIdentifier()
        {
            try
            {
                int processId = Process.GetCurrentProcess().Id;

                string k = processId.ToString() + Guid.NewGuid().ToString();

                int hashCodeInt = Math.Abs(k.GetHashCode());

                var hashCodeStr = hashCodeInt.ToString();

                if (hashCodeStr.Length < 5)
                {
                    hashCodeStr = new string('*', 5 - hashCodeStr.Length) + hashCodeStr;
                }
                else if (hashCodeStr.Length > 5)
                {
                    hashCodeStr = hashCodeStr.Substring(0, 3) + hashCodeStr.Substring(hashCodeStr.Length - 2, 2);
                }

                return hashCodeStr;
            }
            catch { }

            return new string('-', 5);

        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread; passing false limits each tick to
        /// MaxDequeuedLogPerFlush entries and restricts archiving to the current file.
        /// </summary>
        private void FlushTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            this.Flush(false);
        }

        #endregion

    }
}
