/*
 * Queues log items from any thread in a ConcurrentQueue and hands them to the registered
 * appenders, each item going to every appender in registration order. Dequeuing happens only in
 * Flush. A timer calls it every LogsQueueExpiration ms when AutoFlush is set, and it then writes
 * at most MaxDequeuedLogPerFlush items per tick; Dispose calls it with no limit. A lock on the
 * appenders list guards registering, flushing and cleaning, so an appender is never added in the
 * middle of a flush. Dispose stops the timer, drains the queue, may clear expired logs through the
 * appenders, then nulls the queue so later Append calls are dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Serviço de Log: coloca os itens de log numa fila e os entrega aos seus Log Appenders.
	/// </summary>
	public class LoggingService : ILoggingService, IDisposable
	{
		protected bool isDisposed = false;
		protected bool flushInProgress = false;
		protected LoggingServiceSettings _Settings = null;
		protected List<ILogAppender> appenders = new List<ILogAppender>();
		protected ConcurrentQueue<ILogItem> logsCache = new ConcurrentQueue<ILogItem>();
		protected System.Timers.Timer FlushTimer;

		#region properties

		public bool DebugLogEnabled
		{ get { return _Settings.DebugLogEnabled; } }

		public bool InfoLogEnabled
		{ get { return _Settings.InfoLogEnabled; } }

		public bool AlertLogEnabled
		{ get { return _Settings.AlertLogEnabled; } }

		public bool ErrorLogEnabled
		{ get { return _Settings.ErrorLogEnabled; } }

		public bool FatalLogEnabled
		{ get { return _Settings.FatalLogEnabled; } }

		public LoggingServiceSettings Settings
		{ get { return _Settings; } }

		#endregion

		#region constructor

		public static LoggingService GetNew(LogVerbosityLevels verbosity)
		{
			var settings = new LoggingServiceSettings();
			settings.Verbosity = verbosity;
			return new LoggingService(settings);
		}

		public static LoggingService GetNew(LoggingServiceSettings settings)
		{
			return new LoggingService(settings);
		}

		protected LoggingService(LoggingServiceSettings settings)
		{
			if (settings == null)
			{ throw new ArgumentException("The parameter 'settings' cannot be null"); }

			_Settings = (LoggingServiceSettings)settings.Clone();
			// The timer is created even when AutoFlush is false, because Dispose stops and
			// disposes it without a null check.
			this.FlushTimer = new System.Timers.Timer(_Settings.LogsQueueExpiration);
			if (_Settings.AutoFlush)
			{
				this.FlushTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.FlushTimer_Elapsed);
				this.FlushTimer.Start();
			}
		}

		#endregion

		#region methods

		public bool AddAppender(ILogAppender appender)
		{
			if (appender == null)
			{ return false; }
			// An appender already initialized is added as it is. Otherwise it is initialized with
			// this service and a new instance ID, and if that fails false is returned without
			// adding it.
			if (!appender.Initialized && !appender.Initialize(this, LogAppenderUtils.GenerateInstanceID()))
			{ return false; }
			lock (this.appenders)
			{ this.appenders.Add(appender); }
			return true;
		}

		public void Append(ILogItem log)
		{
			// After Dispose the queue is null, so the item is silently dropped.
			if (log != null && this.logsCache != null)
			{ this.logsCache.Enqueue(log); }
		}

		public void AppendDebug(string msg, params string[] paramsList)
		{ this.Append(LogTypes.Debug, FormatMessage(msg, paramsList)); }

		public void AppendInfo(string msg, params string[] paramsList)
		{ this.Append(LogTypes.Info, FormatMessage(msg, paramsList)); }

		public void AppendAlert(string msg, params string[] paramsList)
		{ this.Append(LogTypes.Warning, FormatMessage(msg, paramsList)); }

		public void AppendError(string msg, params string[] paramsList)
		{ this.Append(LogTypes.Error, FormatMessage(msg, paramsList)); }

		public void AppendError(Exception exception)
		{ this.Append(LogTypes.Error, exception.ToString()); }

		public void AppendError(string msg, Exception exception, params string[] paramsList)
		{ this.Append(LogTypes.Error, FormatMessage(msg, paramsList) + "\r\n" + exception.ToString()); }

		public void AppendFatal(string msg, params string[] paramsList)
		{ this.Append(LogTypes.Fatal, FormatMessage(msg, paramsList)); }

		public void AppendFatal(Exception exception)
		{ this.Append(LogTypes.Fatal, exception.ToString()); }

		public void AppendFatal(string msg, Exception exception, params string[] paramsList)
		{ this.Append(LogTypes.Fatal, FormatMessage(msg, paramsList) + "\r\n" + exception.ToString()); }

		public void Flush(bool flushAll)
		{
			// The flag is read before taking the lock, so a timer tick that arrives during a
			// running flush returns at once instead of waiting.
			if (this.flushInProgress || this.logsCache == null)
			{ return; }

			lock (this.appenders)
			{
				this.flushInProgress = true;
				try
				{
					int flushedItems = 0;
					ILogItem log;
					// With the default cap of 1000 and 2500 items queued, one timer flush writes
					// 1000 and leaves 1500 for later ticks. flushAll ignores the cap.
					while ((flushAll || flushedItems < _Settings.MaxDequeuedLogPerFlush) && this.logsCache.TryDequeue(out log))
					{
						// An exception from an appender leaves Flush, and the finally below still
						// clears the flag so later flushes are not blocked.
						foreach (var appender in this.appenders)
						{ appender.PersistLog(log); }
						flushedItems++;
					}
				}
				finally
				{ this.flushInProgress = false; }
			}
		}

		/// <summary>
		/// Every appender is called even after one fails, because &amp;= does not short-circuit.
		/// The result is true only if all of them succeed, and also when there are no appenders.
		/// </summary>
		public bool CleanExpiredLogs()
		{
			bool result = true;
			lock (this.appenders)
			{
				foreach (var appender in this.appenders)
				{ result &= appender.ClearExpiredLogs(DateTime.Now); }
			}
			return result;
		}

		public void Dispose()
		{
			if (this.isDisposed)
			{ return; }
			this.isDisposed = true;
			// Stops the periodic flushes before the final drain.
			this.FlushTimer.Stop();
			this.FlushTimer.Dispose();

			lock (this.appenders)
			{
				// The lock is reentrant, so Flush taking it again on this thread does not
				// deadlock. Flush(true) writes every queued item whatever MaxDequeuedLogPerFlush
				// is.
				this.Flush(true);
				if (_Settings.CleanModality == CleanModalities.OnDispose)
				{ this.CleanExpiredLogs(); }
			}
			// A null queue turns later Append and Flush calls into no-ops.
			this.logsCache = null;
		}

		#endregion

		#region private methods

		protected void Append(LogTypes logType, string msg)
		{
			// The stack walk finds this method, skips the public AppendX overload above it and
			// names that overload's caller. When Program.Main calls AppendInfo, the context is
			// Braranex.Examples.Program.Main.
			string methodName = GetPreviousMethodName(MethodBase.GetCurrentMethod());
			this.Append(LogItem.GetNew(logType, methodName, LimitLines(msg)));
		}

		protected string FormatMessage(string msg, string[] paramsList)
		{
			// With no parameters the text is returned as is, so braces in it are not read as
			// placeholders. With parameters, string.Format throws FormatException if a placeholder
			// index has no matching argument.
			if (paramsList == null || paramsList.Length == 0)
			{ return msg; }
			return string.Format(msg, paramsList);
		}

		// Limita o texto ao número de linhas dado pela verbosidade
		protected string LimitLines(string msg)
		{
			if (msg == null)
			{ return msg; }
			// Keeps at most as many lines as the numeric value of Verbosity. If that value is 3, a
			// five-line message keeps its first three lines, joined again with \n. Any \r stays at
			// the end of each kept line.
			string[] lines = msg.Split('\n');
			int maxLines = (int)_Settings.Verbosity;
			if (lines.Length <= maxLines)
			{ return msg; }
			return string.Join("\n", lines, 0, maxLines);
		}

		// Nome do método que chamou o Append público (o anterior ao método público no stack)
		private static string GetPreviousMethodName(MethodBase currentMethod)
		{
			try
			{
				var st = new System.Diagnostics.StackTrace(false);
				// The bound stops two frames early so that GetFrame(i + 2) always exists.
				for (int i = 0; i < st.FrameCount - 2; i++)
				{
					if (object.ReferenceEquals(st.GetFrame(i).GetMethod(), currentMethod))
					{
						MethodBase caller = st.GetFrame(i + 2).GetMethod();
						// ReflectedType.ToString gives the full type name, namespace included.
						return caller.ReflectedType.ToString() + "." + caller.Name;
					}
				}
			}
			catch { }
			// Any failure of the stack walk, or finding no matching frame, gives an empty context.
			return string.Empty;
		}

		private void FlushTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
		{
			// A System.Timers.Timer with no SynchronizingObject raises Elapsed on a thread-pool
			// thread, so this partial flush runs concurrently with Append calls.
			this.Flush(false);
		}

		#endregion
	}
}
