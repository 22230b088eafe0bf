using System;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Logging.Legacy
{
    /// <summary>
    /// Settings of a <see cref="BaseFilesLoggingService"/>.
    /// </summary>
    [Serializable]
    public class BaseFilesLoggingServiceSettings : ICloneable
    {
        #region Constants

        internal const int DEFAULT__LOGS_QUEUE_EXPIRATION = 1000;
        internal const int DEFAULT__DEQUEUED_LOGS_PER_FLUSH = 1000;
        internal const ulong DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES = 52428800;    //50Mb
        internal const int DEFAULT__DAILY_ROLLED_LOGS_DURATION = 15;

        #endregion Constants

        #region Attributes

        protected int _LogsQueueExpiration = DEFAULT__LOGS_QUEUE_EXPIRATION;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initialize the settings with their default values
        /// </summary>
        public BaseFilesLoggingServiceSettings()
        {
            this.AutoFlush = true;
            this.DoNotUseQueue = false;
            this.MaxDequeuedLogPerFlush = DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
            this.LogDirPath = string.Empty;
            this.FilePrefix = string.Empty;
            this.FileSuffix = string.Empty;
            this.Extension = ".log";
            this.CleanModality = BaseFilesLoggingService.CleanModalities.OnDispose;
            this.RollingStyle = BaseFilesLoggingService.LogFileRollingStyles.Composite;
            this.DateRollingStyles = BaseFilesLoggingService.LogFilePerDateRollingStyles.Daily;
            this.AppendDebugLogs = true;
            this.AppendInfoLogs = true;
            this.AppendWarnLogs = true;
            this.AppendErrorLogs = true;
            this.AppendFatalLogs = true;
            this.MaximumFileSizeInBytes = DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES;
            this.DailyRolledLogsDuration = DEFAULT__DAILY_ROLLED_LOGS_DURATION;
            this.DateRollingStyleDailyFormat = @"yyyy\-MM\-dd";
            this.DateRollingStyleMonthlyFormat = @"yyyy\-MM";
            this.DateRollingStyleYearlyFormat = "yyyy";
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Time (ms) after which the queued logs are flushed by the timer
        /// </summary>
        public int LogsQueueExpiration
        {
            get { return this._LogsQueueExpiration; }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentException("Value must be greater than 0");
                }
                this._LogsQueueExpiration = value;
            }
        }

        /// <summary>
        /// Flush the queued logs on a timer
        /// </summary>
        public bool AutoFlush { get; set; }

        /// <summary>
        /// Write each log on file as soon as it is appended
        /// </summary>
        public bool DoNotUseQueue { get; set; }

        /// <summary>
        /// Number of logs written by a partial flush
        /// </summary>
        public int MaxDequeuedLogPerFlush { get; set; }

        /// <summary>
        /// Directory of the log files
        /// </summary>
        public string LogDirPath { get; set; }

        public string FilePrefix { get; set; }
        public string FileSuffix { get; set; }

        /// <summary>
        /// Extension of the log files, with its dot (i.e. ".log")
        /// </summary>
        public string Extension { get; set; }

        public BaseFilesLoggingService.CleanModalities CleanModality { get; set; }
        public BaseFilesLoggingService.LogFileRollingStyles RollingStyle { get; set; }
        public BaseFilesLoggingService.LogFilePerDateRollingStyles DateRollingStyles { get; set; }

        public bool AppendDebugLogs { get; set; }
        public bool AppendInfoLogs { get; set; }
        public bool AppendWarnLogs { get; set; }
        public bool AppendErrorLogs { get; set; }
        public bool AppendFatalLogs { get; set; }

        /// <summary>
        /// Size beyond which a log file is rolled
        /// </summary>
        public ulong MaximumFileSizeInBytes { get; set; }

        /// <summary>
        /// Days after which the log files are removed by ClearOldLogs
        /// </summary>
        public int DailyRolledLogsDuration { get; set; }

        public string DateRollingStyleDailyFormat { get; set; }
        public string DateRollingStyleMonthlyFormat { get; set; }
        public string DateRollingStyleYearlyFormat { get; set; }

        #endregion Properties

        #region Methods

        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        }

        #endregion Methods
    }
}
