/*
 * Holds process-wide static state for a WinForms tool: a title, directory paths derived from the
 * entry assembly's location, and a logging service. Initialize must run first. Before it runs, the
 * title and paths are null and Logs is a NullLoggingService. The message helpers use the stored
 * title as the box caption, and Dispose releases the logger at shutdown.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Braranex.SDK.CommonsUtils;
using Braranex.SDK.Logging;

namespace Braranex.Aves.RemoteTasks.LegacyTools
{
	public abstract class BasicMyApp
	{

		protected static bool _initialized = false;
		protected static string _applicationTitle = null;
		protected static string _avesProgDirectoryPath = null;
		protected static string _appLogsDirectoryPath = null;
		protected static string _avesTempDirectoryPath = null;


        protected static ILoggingService _logs = new NullLoggingService();
        
        public static string ApplicationTitle
		{
			get { return _applicationTitle; }
		}

		public static string AvesProgDirectoryPath
		{
			get { return _avesProgDirectoryPath; }
		}

		public static string AppLogsDirectoryPath
		{
			get { return _appLogsDirectoryPath; }
		}

		public static string AvesTempDirectoryPath
		{
			get { return _avesTempDirectoryPath; }
		}

		public static ILoggingService Logs
		{
			get { return _logs; }
		}
		



		public static void Initialize(string applicationTitle)
		{
			_applicationTitle = applicationTitle;

			//Inizializza IL ROOT DELL'APPLICAZIONE
			//-----------------------------------------------------
			_avesProgDirectoryPath = (new FileInfo(Assembly.GetEntryAssembly().Location)).DirectoryName;
			


			//Inizializza IL PERCORSO DI LOG DELL'APPLICAZIONE
			//-----------------------------------------------------
            _appLogsDirectoryPath = PathsUtils.CombineWinPath(_avesProgDirectoryPath, "Log", "LegacyTools");
			// Temp sits beside the program folder, not inside it. For a program folder X\Bin, logs
			// go to X\Bin\Log\LegacyTools and temp is X\Temp.
			_avesTempDirectoryPath = PathsUtils.CombineWinPath(Directory.GetParent(_avesProgDirectoryPath).FullName, "Temp");


			//Inizializza IL LOG DELL'APPLICAZIONE
			//-----------------------------------------------------
			IndentedTabbedFileLogAppender appender = IndentedTabbedFileLogAppender.GetNew(_appLogsDirectoryPath, "ArchiviaDoc.log");
			// Verbosity All with one file appender; the log file name is fixed whatever title is
			// passed in.
			_logs = LoggingService.GetNew(LogVerbosityLevels.All);
			Logs.AddAppender(appender);
			_initialized = true;
		}

		
		/// <summary>
		/// All three message helpers show the same OK button and warning icon; only the text
		/// differs.
		/// </summary>
		public static void ShowAlertMessage(string message)
		{
			System.Windows.Forms.MessageBox.Show(message, _applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void ShowInfoMessage(string message)
		{
			System.Windows.Forms.MessageBox.Show(message, _applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void ShowErrorMessage(string message)
		{
			System.Windows.Forms.MessageBox.Show(message, _applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// After this, Logs returns null, so any later logging call would throw; Main calls it
		/// last, in its finally block.
		/// </summary>
		public static void Dispose()
		{
			if (_logs != null)
			{
				_logs.Dispose();
				_logs = null;
			}
		}		
	}
}
