/*
 * Declares a disposable logging service with append methods for five severities: debug, info,
 * alert, error and fatal. Each severity has a plain form and a Format form that takes a params
 * list, and error and fatal also take an Exception alone or with a message. It also declares a
 * flush that takes a flushAll flag, one enabled flag per severity and a method that returns the
 * current log file path.
 */
using System;

namespace Braranex.SDK.Logging.Legacy
{
    public interface IFileLoggingService : IDisposable
    {
        void AppendDebug(string msg, bool logMethodName);
        void AppendDebug(string msg);
        void AppendFormatDebug(string msg, params string[] paramsList);

        void AppendInfo(string msg);
        void AppendFormatInfo(string msg, params string[] paramsList);

        void AppendAlert(string msg);
        void AppendFormatAlert(string msg, params string[] paramsList);

        void AppendError(string msg);
        void AppendFormatError(string msg, params string[] paramsList);
        void AppendError(Exception ex);
        void AppendError(string msg, Exception Ex);

        void AppendFatal(string msg);
        void AppendFormatFatal(string msg, params string[] paramsList);
        void AppendFatal(Exception ex);
        void AppendFatal(string msg, Exception Ex);

        void Flush(bool flushAll);

        bool DebugLogEnabled { get; }
        bool InfoLogEnabled { get; }
        bool AlertLogEnabled { get; }
        bool ErrorLogEnabled { get; }
        bool FatalLogEnabled { get; }
        string GetCurrentLogFilePath();
    }
}
