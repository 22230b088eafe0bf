using System;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Conserva as configurações do serviço de Log <see cref="LoggingService"/>.
	/// </summary>
	[Serializable]
	public class LoggingServiceSettings : ICloneable
	{
		internal const int DEFAULT__LOGS_RETENTIONS_DAYS = 7;
		internal const int DEFAULT__DEQUEUED_LOGS_PER_FLUSH = 1000;
		internal const int DEFAULT__LOGS_QUEUE_EXPIRATION = 1000;

		protected LogVerbosityLevels _Verbosity = LogVerbosityLevels.Normal;
		protected int _LogsRetentionsDays = DEFAULT__LOGS_RETENTIONS_DAYS;
		protected int _MaxDequeuedLogPerFlush = DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
		protected int _LogsQueueExpiration = DEFAULT__LOGS_QUEUE_EXPIRATION;
		protected bool _AutoFlush = true;
		protected CleanModalities _CleanModality = CleanModalities.OnDispose;

		public LoggingServiceSettings()
		{
			this.DebugLogEnabled = true;
			this.InfoLogEnabled = true;
			this.AlertLogEnabled = true;
			this.ErrorLogEnabled = true;
			this.FatalLogEnabled = true;
		}

		#region properties

		/// <summary>
		/// Número máximo de linhas de um item de log (<see cref="LogVerbosityLevels"/>).
		/// </summary>
		public LogVerbosityLevels Verbosity
		{
			get { return _Verbosity; }
			set { _Verbosity = value; }
		}

		public bool DebugLogEnabled { get; set; }
		public bool InfoLogEnabled { get; set; }
		public bool AlertLogEnabled { get; set; }
		public bool ErrorLogEnabled { get; set; }
		public bool FatalLogEnabled { get; set; }

		/// <summary>
		/// Dias após os quais os arquivos de log são removidos por <see cref="ILoggingService.CleanExpiredLogs"/>.
		/// </summary>
		public int LogsRetentionsDays
		{
			get { return _LogsRetentionsDays; }
			set { _LogsRetentionsDays = value; }
		}

		public int MaxDequeuedLogPerFlush
		{
			get { return _MaxDequeuedLogPerFlush; }
			set { _MaxDequeuedLogPerFlush = value; }
		}

		/// <summary>
		/// Intervalo (ms) do flush automático dos logs na fila.
		/// </summary>
		public int LogsQueueExpiration
		{
			get { return _LogsQueueExpiration; }
			set
			{
				if (value < 100)
				{ throw new ArgumentException("Value cannot be lower than 100"); }
				_LogsQueueExpiration = value;
			}
		}

		public bool AutoFlush
		{
			get { return _AutoFlush; }
			set { _AutoFlush = value; }
		}

		public CleanModalities CleanModality
		{
			get { return _CleanModality; }
			set { _CleanModality = value; }
		}

		#endregion

		#region methods

		public object Clone()
		{ return ObjectsUtils.CloneObject<LoggingServiceSettings>(this); }

		#endregion
	}
}
