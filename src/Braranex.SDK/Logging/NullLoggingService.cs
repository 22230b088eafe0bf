/*
 * An ILoggingService that does nothing. Every Append overload discards its input, all the Enabled
 * flags read false, AddAppender refuses every appender with false, and CleanExpiredLogs reports
 * success. Settings still returns a default LoggingServiceSettings object rather than null, so
 * code that reads it works unchanged.
 */
using System;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Serviço de Log que não grava nada: usado enquanto nenhum serviço real foi inicializado.
	/// </summary>
	public class NullLoggingService : ILoggingService, IDisposable
	{
		private LoggingServiceSettings _Settings = new LoggingServiceSettings();

		#region properties

		public bool DebugLogEnabled
		{ get { return false; } }

		public bool InfoLogEnabled
		{ get { return false; } }

		public bool AlertLogEnabled
		{ get { return false; } }

		public bool ErrorLogEnabled
		{ get { return false; } }

		public bool FatalLogEnabled
		{ get { return false; } }

		public LoggingServiceSettings Settings
		{ get { return _Settings; } }

		#endregion

		#region methods

		public void Append(ILogItem log) { }
		public void AppendDebug(string msg, params string[] paramsList) { }
		public void AppendInfo(string msg, params string[] paramsList) { }
		public void AppendAlert(string msg, params string[] paramsList) { }
		public void AppendError(string msg, params string[] paramsList) { }
		public void AppendError(Exception exception) { }
		public void AppendError(string msg, Exception exception, params string[] paramsList) { }
		public void AppendFatal(string msg, params string[] paramsList) { }
		public void AppendFatal(Exception exception) { }
		public void AppendFatal(string msg, Exception exception, params string[] paramsList) { }
		/// <summary>
		/// False is the same answer LoggingService gives for an appender it did not add, so callers
		/// see a failed registration.
		/// </summary>
		public bool AddAppender(ILogAppender appender) { return false; }
		public void Flush(bool flushAll) { }
		public bool CleanExpiredLogs() { return true; }
		public void Dispose() { }

		#endregion
	}
}
