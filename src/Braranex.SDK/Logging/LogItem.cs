/*
 * An immutable log entry whose type, time, context text and message are set once by the protected
 * constructor and only read afterwards. GetNew stamps it with the local DateTime.Now, and
 * GetNewAsDebug is GetNew with LogTypes.Debug. LoggingService puts the calling method's name into
 * contextData.
 */
using System;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa um item de Log.
	/// </summary>
	public class LogItem : ILogItem
	{
		protected LogTypes _LogType;
		protected string _Message = null;
		protected DateTime _DateAndTime;
		protected string _ContextData = null;

		#region properties

		public LogTypes LogType
		{ get { return _LogType; } }

		public string Message
		{ get { return _Message; } }

		public DateTime DateAndTime
		{ get { return _DateAndTime; } }

		public string ContextData
		{ get { return _ContextData; } }

		#endregion

		#region constructor

		public static LogItem GetNew(LogTypes logType, string contextData, string message)
		{ return new LogItem(logType, DateTime.Now, contextData, message); }

		public static LogItem GetNewAsDebug(string contextData, string message)
		{ return GetNew(LogTypes.Debug, contextData, message); }

		protected LogItem(LogTypes logType, DateTime dateAndTime, string contextData, string message)
		{
			_LogType = logType;
			_DateAndTime = dateAndTime;
			_ContextData = contextData;
			_Message = message;
		}

		#endregion
	}
}
