/*
 * A do-nothing implementation of IFileLoggingService. It can be passed wherever a file logger is
 * required but no output is wanted.
 */
using System;

namespace Braranex.SDK.Logging.Legacy
{
	/// <summary>
	/// Every level flag reports false, so callers that check these flags first skip building
	/// messages. Every Append and Flush method ignores its arguments, and GetCurrentLogFilePath
	/// reports an empty path. Dispose has nothing to release.
	/// </summary>
	public class NullFileLoggingService : IFileLoggingService, IDisposable
	{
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

		#endregion

		#region methods

		public void AppendDebug(string msg, bool logMethodName) { }
		public void AppendDebug(string msg) { }
		public void AppendFormatDebug(string msg, params string[] paramsList) { }
		public void AppendInfo(string msg) { }
		public void AppendFormatInfo(string msg, params string[] paramsList) { }
		public void AppendAlert(string msg) { }
		public void AppendFormatAlert(string msg, params string[] paramsList) { }
		public void AppendError(string msg) { }
		public void AppendFormatError(string msg, params string[] paramsList) { }
		public void AppendError(Exception ex) { }
		public void AppendError(string msg, Exception Ex) { }
		public void AppendFatal(string msg) { }
		public void AppendFormatFatal(string msg, params string[] paramsList) { }
		public void AppendFatal(Exception ex) { }
		public void AppendFatal(string msg, Exception Ex) { }
		public void Flush(bool flushAll) { }

		public string GetCurrentLogFilePath()
		{
			return string.Empty;
		}

		public void Dispose() { }

		#endregion

	}
}
