/*
 * Checks a logging service and its indented tabbed file appender by writing into a temporary
 * folder and reading the files back: their names, header columns, severities, size rolling,
 * partial and timed flushing, verbosity and expired-file cleanup. The later regions check the
 * legacy base file logger through a small subclass, and a logs settings type through XML. Each
 * test instance gets its own folder, which Dispose deletes, so every file a test finds is one it
 * wrote. NewService turns AutoFlush off, so nothing reaches disk until Flush or Dispose unless a
 * test turns it back on.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Braranex.Aves.RemoteTasks.SharedSettings;
using Braranex.SDK.Logging;
using Braranex.SDK.Logging.Legacy;
using Xunit;

namespace Braranex.Tests
{
	public class LoggingTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test case, so this name is unique per test and
		/// AllFiles never sees another test's output.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brx_logging_" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// The folder is deleted recursively with everything the appenders made; the Exists check
		/// covers tests that never write a file.
		/// </summary>
		public void Dispose()
		{
			if (Directory.Exists(dir))
			{ Directory.Delete(dir, true); }
		}

		#region LoggingService + IndentedTabbedFileLogAppender

		/// <summary>
		/// AutoFlush is set off before configure runs, so a test can turn it back on, as the timer
		/// cases do; the assert fails the test early if the appender is refused.
		/// </summary>
		private static LoggingService NewService(ILogAppender appender, Action<LoggingServiceSettings> configure = null)
		{
			var settings = new LoggingServiceSettings();
			settings.AutoFlush = false;
			if (configure != null)
			{ configure(settings); }
			var service = LoggingService.GetNew(settings);
			Assert.True(service.AddAppender(appender));
			return service;
		}

		/// <summary>
		/// The names are sorted so index-based checks are stable; if the folder was never created
		/// the result is empty rather than an exception, which the null-service test relies on.
		/// </summary>
		private string[] AllFiles()
		{
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).ToArray() : new string[0];
		}

		// First lines of the rows (not the header, not the indented continuation lines)
		private static string[] Rows(string file)
		{
			// Skip(1) drops the header, and lines that are empty or start with whitespace are the
			// indented continuation lines, so one entry remains per log record.
			return File.ReadAllLines(file).Skip(1).Where(l => l.Length > 0 && !char.IsWhiteSpace(l[0])).ToArray();
		}

		[Fact]
		public void LoggingService_WritesEveryLevelToTheNamedTabbedFile()
		{
			// The folder format puts a year subfolder under dir, and the file name carries the
			// appender ID and the day, as the expected lambda below rebuilds.
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, "<LOG_DATE|yyyy>", "app_<ID>_<LOG_DATE|yyyyMMdd>.log");
			// Reading the clock before and after the writes lets the name check pass even if the
			// year or day changes while they run.
			var before = DateTime.Now;
			using (var service = NewService(appender))
			{
				service.AppendDebug("debug {0}", "one");
				service.AppendInfo("info");
				service.AppendAlert("alert");
				service.AppendError("error {0}", new InvalidOperationException("boom"), "two");
				service.AppendFatal("fatal\nsecond line");
			}
			var after = DateTime.Now;

			// Assert.Single also proves every level went to the same file.
			var file = Assert.Single(AllFiles());
			Func<DateTime, string> expected = d => Path.Combine(dir, d.ToString("yyyy"), "app_" + appender.ID + "_" + d.ToString("yyyyMMdd") + ".log");
			Assert.Contains(file, new[] { expected(before), expected(after) });

			var lines = File.ReadAllLines(file);
			Assert.Equal("[DATE]\t[TIME]\t[SEVERITY]\t[MESSAGE]", lines[0]);
			var rows = Rows(file);
			// Column 2 is the severity, padded to five characters, so Info appears as "INFO " with
			// a trailing space.
			Assert.Equal(new[] { "DEBUG", "INFO ", "ALERT", "ERROR", "FATAL" }, rows.Select(r => r.Split('\t')[2]));
			// When the service methods are used, column 3 of the first line holds the calling
			// method in brackets, not the message text.
			Assert.All(rows, r => Assert.Equal("[" + typeof(LoggingTests).FullName + ".LoggingService_WritesEveryLevelToTheNamedTabbedFile]", r.Split('\t')[3]));

			// Continuation lines are indented under the message column
			var indented = lines.Where(l => l.Length > 0 && char.IsWhiteSpace(l[0])).Select(l => l.Split('\t')).ToArray();
			// Every continuation line splits into four tab columns, so the text sits under the
			// message column; the formatted "{0}" arguments, the exception's type and message, and
			// each "\n"-separated part of a message each get their own line.
			Assert.All(indented, cols => Assert.Equal(4, cols.Length));
			Assert.Equal(new[] { "debug one", "info", "alert", "error two", "System.InvalidOperationException: boom", "fatal", "second line" },
				indented.Select(c => c[3]));
		}

		/// <summary>
		/// Each case turns off one level and appends one item for every LogTypes value, so exactly
		/// one row must be missing from the file.
		/// </summary>
		[Theory]
		[InlineData(LogTypes.Debug, "DEBUG")]
		[InlineData(LogTypes.Info, "INFO ")]
		[InlineData(LogTypes.Warning, "ALERT")]
		[InlineData(LogTypes.Error, "ERROR")]
		[InlineData(LogTypes.Fatal, "FATAL")]
		public void LoggingService_DisabledLevelWritesNothing(LogTypes disabled, string severity)
		{
			// This overload takes no folder format, so the file goes straight into dir.
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, "levels.log");
			using (var service = NewService(appender, s =>
			{
				s.DebugLogEnabled = disabled != LogTypes.Debug;
				s.InfoLogEnabled = disabled != LogTypes.Info;
				s.AlertLogEnabled = disabled != LogTypes.Warning;
				s.ErrorLogEnabled = disabled != LogTypes.Error;
				s.FatalLogEnabled = disabled != LogTypes.Fatal;
			}))
			{
				foreach (LogTypes type in Enum.GetValues(typeof(LogTypes)))
				{ service.Append(LogItem.GetNew(type, null, "msg")); }
			}
			// The count of 4 holds only while LogTypes has the five values listed in the cases
			// above.
			var severities = Rows(Assert.Single(AllFiles())).Select(r => r.Split('\t')[2]).ToArray();
			Assert.Equal(4, severities.Length);
			Assert.DoesNotContain(severity, severities);
		}

		[Fact]
		public void Appender_HeaderHasTheUserHostAndAppUserColumnsOfTheRows()
		{
			// Turning on the LID, user name and host name columns, and giving an app user, adds
			// those columns to both the header and each row.
			var settings = IndentedTabbedFileLogAppenderSettings.GetNew(dir, "cols.log");
			settings.WriteLID = true;
			settings.WriteUsername = true;
			settings.WriteHostname = true;
			settings.AppUser = "mario";
			var appender = IndentedTabbedFileLogAppender.GetNew(settings);
			// An item built with LogItem.GetNew and a null second argument puts its message on the
			// row itself, so a single line is enough to check every column.
			using (var service = NewService(appender))
			{ service.Append(LogItem.GetNew(LogTypes.Info, null, "hello")); }

			var lines = File.ReadAllLines(Assert.Single(AllFiles()));
			Assert.Equal("[LID]\t[DATE]\t[TIME]\t[SEVERITY]\t[USERNAME]\t[HOSTNAME]\t[APPUSER]\t[MESSAGE]", lines[0]);
			var row = lines[1].Split('\t');
			Assert.Equal(8, row.Length);
			// Column 0 is the appender ID, 5 the machine name, 6 the app user and 7 the message;
			// the user name column is present but its value is not checked.
			Assert.Equal(appender.ID, row[0]);
			Assert.Equal(Environment.MachineName, row[5]);
			Assert.Equal("mario", row[6]);
			Assert.Equal("hello", row[7]);
		}

		/// <summary>
		/// A known marker such as LOG_LEVEL is replaced by the level name; an unknown one keeps its
		/// text without the angle brackets; the quoted 'd' in the date format is written literally,
		/// so only the start of the name is compared.
		/// </summary>
		[Theory]
		[InlineData("<LOG_LEVEL>.log", "Error.log")]
		[InlineData("<UNKNOWN>_<LOG_DATE|'d'yyyy>.log", "UNKNOWN_d")]
		public void Appender_ResolvesFileNameMarkers(string format, string expectedStart)
		{
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, format);
			using (var service = NewService(appender))
			{ service.AppendError("x"); }
			Assert.StartsWith(expectedStart, Path.GetFileName(Assert.Single(AllFiles())));
		}

		[Fact]
		public void Appender_RollsPastMaximumFileSize()
		{
			var settings = IndentedTabbedFileLogAppenderSettings.GetNew(dir, "roll.log");
			// With a limit of 100 bytes, ten short rows must spread over at least three files.
			settings.MaximumFileSize = "100B";
			using (var service = NewService(IndentedTabbedFileLogAppender.GetNew(settings)))
			{
				for (int i = 0; i < 10; i++)
				{ service.Append(LogItem.GetNew(LogTypes.Info, null, "message number " + i)); }
			}
			var names = AllFiles().Select(Path.GetFileName).ToArray();
			// Files rolled from roll.log take a "^n" suffix before the extension.
			Assert.Contains("roll.log", names);
			Assert.Contains("roll^1.log", names);
			Assert.Contains("roll^2.log", names);
			// Both full files end above 100 bytes, so a file is rolled only after it has grown
			// past the limit, not before a row would cross it.
			Assert.True(new FileInfo(Path.Combine(dir, "roll.log")).Length > 100);
			Assert.True(new FileInfo(Path.Combine(dir, "roll^1.log")).Length > 100);
			// The total row count over all files shows no row was lost or written twice while
			// rolling, and roll.log keeps the first row written.
			Assert.Equal(10, AllFiles().Sum(f => Rows(f).Length));
			Assert.EndsWith("message number 0", Rows(Path.Combine(dir, "roll.log"))[0]);
		}

		[Fact]
		public void LoggingService_PartialFlushWritesAtMostMaxDequeued_AndAutoFlushWritesTheRest()
		{
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, "flush.log");
			// With three rows queued and at most two taken per flush, Flush(false) writes two and
			// Dispose writes the third.
			var service = NewService(appender, s => s.MaxDequeuedLogPerFlush = 2);
			for (int i = 0; i < 3; i++)
			{ service.AppendInfo("line"); }
			service.Flush(false);
			Assert.Equal(2, Rows(Path.Combine(dir, "flush.log")).Length);
			service.Dispose();
			Assert.Equal(3, Rows(Path.Combine(dir, "flush.log")).Length);

			// With AutoFlush on and a 100 ms queue expiration, the service writes by itself; the
			// loop waits up to 100 × 50 ms = 5 s for the file to appear.
			var timed = NewService(IndentedTabbedFileLogAppender.GetNew(dir, "timer.log"), s => { s.AutoFlush = true; s.LogsQueueExpiration = 100; });
			try
			{
				timed.AppendInfo("by timer");
				var file = Path.Combine(dir, "timer.log");
				for (int i = 0; i < 100 && !File.Exists(file); i++)
				{ Thread.Sleep(50); }
				Assert.True(File.Exists(file));
			}
			finally
			{ timed.Dispose(); }
		}

		[Fact]
		public void LoggingService_VerbosityLimitsTheLinesOfAMessage()
		{
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, "verbosity.log");
			// Minimal verbosity keeps the first ten lines of a message: of L0 to L14, L9 is
			// written and L10 onwards are dropped; checking "L10" rather than "L1" is needed
			// because "L1" is part of "L10".
			using (var service = NewService(appender, s => s.Verbosity = LogVerbosityLevels.Minimal))
			{ service.AppendInfo(string.Join("\n", Enumerable.Range(0, 15).Select(i => "L" + i))); }
			var text = File.ReadAllText(Path.Combine(dir, "verbosity.log"));
			Assert.Contains("L9", text);
			Assert.DoesNotContain("L10", text);
		}

		[Theory]
		[InlineData(CleanModalities.Manually, false)]
		[InlineData(CleanModalities.OnDispose, true)]
		public void LoggingService_CleanExpiredLogsDeletesOldFilesAndEmptyFolders(CleanModalities modality, bool cleanedOnDispose)
		{
			// The LOG_LEVEL folder format puts the Info and Error records into separate
			// subfolders, both files named app.log.
			var appender = IndentedTabbedFileLogAppender.GetNew(dir, "<LOG_LEVEL>", "app.log");
			var service = NewService(appender, s => { s.LogsRetentionsDays = 3; s.CleanModality = modality; });
			service.AppendInfo("info");
			service.AppendError("error");
			// Flush(true) writes the whole queue, so both files exist before their timestamps are
			// changed.
			service.Flush(true);
			// notes.txt goes into the Info folder, which the flush has just created.
			string oldFile = Path.Combine(dir, "Error", "app.log"), newFile = Path.Combine(dir, "Info", "app.log"), other = Path.Combine(dir, "Info", "notes.txt");
			File.WriteAllText(other, "x");
			// With a 3-day retention, the Error file and notes.txt are 5 days old and past it,
			// while the Info file, at 2 days, is not.
			File.SetLastWriteTime(oldFile, DateTime.Now.AddDays(-5));
			File.SetLastWriteTime(other, DateTime.Now.AddDays(-5));
			File.SetLastWriteTime(newFile, DateTime.Now.AddDays(-2));

			// Only the OnDispose modality cleans here; with Manually the expired file survives
			// Dispose.
			service.Dispose();
			Assert.Equal(!cleanedOnDispose, File.Exists(oldFile));

			// CleanExpiredLogs still works after Dispose; it removes the expired log and its
			// folder, which is left empty, but leaves the recent log and notes.txt, which the
			// appender does not name.
			Assert.True(service.CleanExpiredLogs());
			Assert.False(File.Exists(oldFile));
			Assert.False(Directory.Exists(Path.Combine(dir, "Error")));
			Assert.True(File.Exists(newFile));
			Assert.True(File.Exists(other));
		}

		[Fact]
		public void NullServices_TakeEveryCallAndWriteNothing()
		{
			// Every overload of both null services is called, and none may throw or create a file.
			var ex = new Exception("e");
			using (var service = new NullLoggingService())
			{
				// The null service refuses appenders, reports every level as off, and still
				// returns true from CleanExpiredLogs.
				Assert.False(service.AddAppender(IndentedTabbedFileLogAppender.GetNew(dir, "null.log")));
				Assert.False(service.DebugLogEnabled || service.InfoLogEnabled || service.AlertLogEnabled || service.ErrorLogEnabled || service.FatalLogEnabled);
				service.Append(LogItem.GetNew(LogTypes.Info, null, "m"));
				service.AppendDebug("m"); service.AppendInfo("m"); service.AppendAlert("m");
				service.AppendError("m"); service.AppendError(ex); service.AppendError("m", ex);
				service.AppendFatal("m"); service.AppendFatal(ex); service.AppendFatal("m", ex);
				service.Flush(true);
				Assert.True(service.CleanExpiredLogs());
			}
			using (var legacy = new NullFileLoggingService())
			{
				Assert.False(legacy.DebugLogEnabled || legacy.InfoLogEnabled || legacy.AlertLogEnabled || legacy.ErrorLogEnabled || legacy.FatalLogEnabled);
				legacy.AppendDebug("m", true); legacy.AppendDebug("m"); legacy.AppendFormatDebug("{0}", "m");
				legacy.AppendInfo("m"); legacy.AppendFormatInfo("{0}", "m");
				legacy.AppendAlert("m"); legacy.AppendFormatAlert("{0}", "m");
				legacy.AppendError("m"); legacy.AppendFormatError("{0}", "m"); legacy.AppendError(ex); legacy.AppendError("m", ex);
				legacy.AppendFatal("m"); legacy.AppendFormatFatal("{0}", "m"); legacy.AppendFatal(ex); legacy.AppendFatal("m", ex);
				legacy.Flush(true);
				// The legacy null service reports an empty path rather than null.
				Assert.Equal(string.Empty, legacy.GetCurrentLogFilePath());
			}
			Assert.Empty(AllFiles());
		}

		#endregion

		#region legacy BaseFilesLoggingService

		/// <summary>
		/// The subclass makes the output easy to compare: the header is "HEADER" and each row is
		/// the log type name, a tab and the message with CRLF turned into spaces.
		/// </summary>
		private class TestFilesLogger : BaseFilesLoggingService
		{
			public TestFilesLogger(BaseFilesLoggingServiceSettings settings) : base(settings) { }

			protected override string GenerateFileHeader()
			{ return "HEADER"; }

			protected override string GenerateLog(LogInfo log)
			{ return log.LogType + "\t" + log.Message.Replace("\r\n", " "); }
		}

		/// <summary>
		/// Files go straight into dir with the prefix "legacy"; AutoFlush is off and cleaning is
		/// manual, so only explicit calls write or delete.
		/// </summary>
		private BaseFilesLoggingServiceSettings LegacySettings(BaseFilesLoggingService.LogFileRollingStyles rollingStyle)
		{
			var settings = new BaseFilesLoggingServiceSettings();
			settings.LogDirPath = dir;
			settings.FilePrefix = "legacy";
			settings.AutoFlush = false;
			settings.CleanModality = BaseFilesLoggingService.CleanModalities.Manual;
			settings.RollingStyle = rollingStyle;
			return settings;
		}

		private string LegacyFile(string name)
		{
			return Path.Combine(dir, name);
		}

		[Fact]
		public void Legacy_QueuesLinesAndFlushesOnFlushAndDispose()
		{
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.None);
			// Debug logs are turned off, so the "hidden" entry is dropped when appended and only
			// three entries are pending.
			settings.AppendDebugLogs = false;
			settings.MaxDequeuedLogPerFlush = 2;
			var logger = new TestFilesLogger(settings);
			logger.AppendInfo("a");
			logger.AppendFormatAlert("b {0}", "x");
			logger.AppendDebug("hidden");
			logger.AppendFatal("c");
			// No file exists before the first flush, so the current path is still null.
			Assert.Null(logger.GetCurrentLogFilePath());
			Assert.Equal(3, logger.CachePendingLogs);

			// With at most two entries per flush, Flush(false) writes the info and alert rows; the
			// alert's "{0}" is already formatted to "b x".
			logger.Flush(false);
			Assert.Equal(LegacyFile("legacy.log"), logger.GetCurrentLogFilePath());
			Assert.Equal(new[] { "HEADER", "InfoLog\ta", "WarnLog\tb x" }, File.ReadAllLines(LegacyFile("legacy.log")));

			logger.AppendError("d");
			// Dispose writes the remaining fatal and error rows, giving five lines; unlike info
			// and alert, both start with the calling method in brackets.
			logger.Dispose();
			var lines = File.ReadAllLines(LegacyFile("legacy.log"));
			Assert.Equal(5, lines.Length);
			Assert.Equal("FatalError\t[" + typeof(LoggingTests).FullName + ".Legacy_QueuesLinesAndFlushesOnFlushAndDispose] c", lines[3]);
			Assert.StartsWith("ErrorLog\t[", lines[4]);
		}

		[Fact]
		public void Legacy_WritesAtOnceWithoutQueue_AndOnItsTimer()
		{
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.None);
			// Without the queue each append is written at once, so nothing is pending and the file
			// is complete right after the call.
			settings.DoNotUseQueue = true;
			using (var logger = new TestFilesLogger(settings))
			{
				logger.AppendInfo("now");
				Assert.Equal(0, logger.CachePendingLogs);
				Assert.Equal(new[] { "HEADER", "InfoLog\tnow" }, File.ReadAllLines(LegacyFile("legacy.log")));
			}

			settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.None);
			settings.FilePrefix = "timer";
			// With AutoFlush on, the 100 ms queue expiration drives a timer; the loop waits up to
			// 5 s for it to create the file.
			settings.AutoFlush = true;
			settings.LogsQueueExpiration = 100;
			using (var logger = new TestFilesLogger(settings))
			{
				logger.AppendInfo("later");
				for (int i = 0; i < 100 && logger.GetCurrentLogFilePath() == null; i++)
				{ Thread.Sleep(50); }
				Assert.Equal(LegacyFile("timer.log"), logger.GetCurrentLogFilePath());
			}
			// A zero expiration is rejected by the setter with ArgumentException.
			Assert.Throws<ArgumentException>(() => settings.LogsQueueExpiration = 0);
		}

		[Fact]
		public void Legacy_RollsBySize()
		{
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.Size);
			// A 50-byte limit lets the header and very few rows fit in each file.
			settings.MaximumFileSizeInBytes = 50;
			using (var logger = new TestFilesLogger(settings))
			{
				for (int i = 1; i <= 5; i++)
				{ logger.AppendInfo("message number " + i + " of the test"); }
			}
			// Sorting by name length puts legacy.log first; legacy.log ends up holding the newest
			// row, and the rolled files hold earlier ones, with legacy^1.log holding the header
			// and two rows.
			Assert.Equal(new[] { "legacy.log", "legacy^1.log", "legacy^2.log" }, AllFiles().Select(Path.GetFileName).OrderBy(n => n.Length));
			Assert.Equal(3, File.ReadAllLines(LegacyFile("legacy^1.log")).Length);
			Assert.Contains("message number 3", File.ReadAllText(LegacyFile("legacy^2.log")));
			Assert.Contains("message number 5", File.ReadAllText(LegacyFile("legacy.log")));

			// written at once, without the queue, it rolls all the same
			settings.FilePrefix = "direct";
			// The same settings object is reused with a new prefix, and writing without the queue
			// gives the same split.
			settings.DoNotUseQueue = true;
			using (var logger = new TestFilesLogger(settings))
			{
				for (int i = 1; i <= 5; i++)
				{ logger.AppendInfo("message number " + i + " of the test"); }
			}
			Assert.Equal(3, File.ReadAllLines(LegacyFile("direct^1.log")).Length);
			Assert.Contains("message number 5", File.ReadAllText(LegacyFile("direct.log")));
		}

		[Fact]
		public void Legacy_RollsByDate()
		{
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.Date);
			// The format goes down to tenths of a second, giving 8 + 6 + 1 = 15 digits; the 250 ms
			// pause makes the rows fall under at least two different names.
			settings.DateRollingStyleDailyFormat = "_yyyyMMddHHmmssf";
			using (var logger = new TestFilesLogger(settings))
			{
				logger.AppendInfo("first");
				Thread.Sleep(250);
				logger.AppendInfo("second");
				logger.AppendInfo("third");
			}
			var files = AllFiles();
			Assert.True(files.Length >= 2);
			Assert.All(files, f => Assert.Matches(@"^legacy_\d{15}\.log$", Path.GetFileName(f)));
			Assert.Contains("first", File.ReadAllText(files.First()));
			// The last file by name holds only the header and "third".
			Assert.Equal(new[] { "HEADER", "InfoLog\tthird" }, File.ReadAllLines(files.Last()));
		}

		[Theory]
		[InlineData(BaseFilesLoggingService.LogFilePerDateRollingStyles.Daily, "'d'yyyyMMdd")]
		[InlineData(BaseFilesLoggingService.LogFilePerDateRollingStyles.Monthly, "'m'yyyyMM")]
		[InlineData(BaseFilesLoggingService.LogFilePerDateRollingStyles.Yearly, "'y'yyyy")]
		public void Legacy_NamesTheFileByTheDateRollingStyle(BaseFilesLoggingService.LogFilePerDateRollingStyles style, string format)
		{
			// Composite rolling names the file from the prefix, the date in the chosen style's
			// format, and the suffix.
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.Composite);
			settings.FileSuffix = "_s";
			settings.DoNotUseQueue = true;
			settings.DateRollingStyles = style;
			settings.DateRollingStyleDailyFormat = "'d'yyyyMMdd";
			settings.DateRollingStyleMonthlyFormat = "'m'yyyyMM";
			settings.DateRollingStyleYearlyFormat = "'y'yyyy";
			// Bracketing with before and after lets the check hold if the day, month or year
			// changes during the write.
			var before = DateTime.Now;
			using (var logger = new TestFilesLogger(settings))
			{ logger.AppendInfo("x"); }
			var after = DateTime.Now;
			var name = Path.GetFileName(Assert.Single(AllFiles()));
			Assert.Contains(name, new[] { "legacy" + before.ToString(format) + "_s.log", "legacy" + after.ToString(format) + "_s.log" });
		}

		[Theory]
		[InlineData(BaseFilesLoggingService.LogFileRollingStyles.Size, true, "legacy^2.log", "legacyOther^1.log")]
		[InlineData(BaseFilesLoggingService.LogFileRollingStyles.Size, false, "legacy^2.log", "legacyOther.log")]
		[InlineData(BaseFilesLoggingService.LogFileRollingStyles.None, true, "legacy.log", "legacyOther.log")]
		public void Legacy_ArchiveLogsMovesOversizedFiles(BaseFilesLoggingService.LogFileRollingStyles style, bool entireFolder, string current, string other)
		{
			Directory.CreateDirectory(dir);
			// All three files are 100 bytes, over the 50-byte limit set below.
			File.WriteAllText(LegacyFile("legacy.log"), new string('x', 100));
			File.WriteAllText(LegacyFile("legacyOther.log"), new string('x', 100));
			File.WriteAllText(LegacyFile("legacy^1.log"), new string('x', 100));
			var settings = LegacySettings(style);
			settings.MaximumFileSizeInBytes = 50;
			using (var logger = new TestFilesLogger(settings))
			{ logger.ArchiveLogs(entireFolder); }
			var names = AllFiles().Select(Path.GetFileName).ToArray();
			Assert.Equal(3, names.Length);
			Assert.Contains("legacy^1.log", names);
			Assert.Contains(current, names);
			Assert.Contains(other, names);
		}

		[Theory]
		[InlineData(BaseFilesLoggingService.CleanModalities.Manual, false)]
		[InlineData(BaseFilesLoggingService.CleanModalities.OnInitialization, true)]
		[InlineData(BaseFilesLoggingService.CleanModalities.OnDispose, true)]
		public void Legacy_ClearOldLogsDeletesItsExpiredFiles(BaseFilesLoggingService.CleanModalities modality, bool cleanedByModality)
		{
			Directory.CreateDirectory(dir);
			foreach (var name in new[] { "legacy_old.log", "legacy_new.log", "other_old.log" })
			{ File.WriteAllText(LegacyFile(name), "x"); }
			// With a 5-day duration, legacy_old at 6 days is expired, legacy_new at 4 days is not,
			// and other_old is old but lacks the "legacy" prefix.
			File.SetLastWriteTime(LegacyFile("legacy_old.log"), DateTime.Now.AddDays(-6));
			File.SetLastWriteTime(LegacyFile("legacy_new.log"), DateTime.Now.AddDays(-4));
			File.SetLastWriteTime(LegacyFile("other_old.log"), DateTime.Now.AddDays(-6));
			var settings = LegacySettings(BaseFilesLoggingService.LogFileRollingStyles.Date);
			settings.CleanModality = modality;
			settings.DailyRolledLogsDuration = 5;
			// Only creating and disposing a logger runs the OnInitialization or OnDispose
			// cleaning; Manual leaves the expired file.
			using (var logger = new TestFilesLogger(settings)) { }
			Assert.Equal(!cleanedByModality, File.Exists(LegacyFile("legacy_old.log")));

			using (var logger = new TestFilesLogger(settings))
			{ Assert.True(logger.ClearOldLogs()); }
			Assert.False(File.Exists(LegacyFile("legacy_old.log")));
			Assert.True(File.Exists(LegacyFile("legacy_new.log")));
			Assert.True(File.Exists(LegacyFile("other_old.log")));
		}

		/// <summary>
		/// Units are case-insensitive and may follow a space: b is bytes and Kb, Mb and Gb are
		/// powers of 1024; a bare number counts as megabytes, so "10" gives 10 × 1048576 =
		/// 10485760; 2Gb = 2147483648 needs the ulong result.
		/// </summary>
		[Theory]
		[InlineData("50Mb", 52428800UL)]
		[InlineData("10", 10485760UL)]
		[InlineData("3 b", 3UL)]
		[InlineData("2KB", 2048UL)]
		[InlineData("2Gb", 2147483648UL)]
		public void Legacy_GetFileSizeInBytesConvertsSizes(string size, ulong bytes)
		{
			Assert.Equal(bytes, BaseFilesLoggingService.GetFileSizeInBytes(size));
		}

		/// <summary>
		/// An empty string, a unit with no number, and a unit beyond Gb are all rejected.
		/// </summary>
		[Theory]
		[InlineData("")]
		[InlineData("Mb")]
		[InlineData("5Tb")]
		public void Legacy_GetFileSizeInBytesRejectsInvalidSizes(string size)
		{
			Assert.Throws<ArgumentException>(() => BaseFilesLoggingService.GetFileSizeInBytes(size));
		}

		#endregion

		#region LogsSettingsInfo

		[Fact]
		public void LogsSettingsInfo_RoundTripsThroughXml()
		{
			var serializer = new XmlSerializer(typeof(LogsSettingsInfo));
			var writer = new StringWriter();
			serializer.Serialize(writer, new LogsSettingsInfo());
			// The defaults serialize under the element names Duration and Verbosity, as 7 and
			// NORMAL.
			Assert.Contains("<Duration>7</Duration>", writer.ToString());
			Assert.Contains("<Verbosity>NORMAL</Verbosity>", writer.ToString());

			var info = new LogsSettingsInfo();
			info.LogsDuration = 30;
			// The verbosity is trimmed and upper-cased, so " low " comes back as "LOW".
			info.LogsVerbosity = " low ";
			writer = new StringWriter();
			serializer.Serialize(writer, info);
			var back = (LogsSettingsInfo)serializer.Deserialize(new StringReader(writer.ToString()));
			Assert.Equal(30, back.LogsDuration);
			Assert.Equal("LOW", back.LogsVerbosity);
		}

		[Fact]
		public void LogsSettingsInfo_FallsBackToDefaultsOnInvalidValues()
		{
			// A zero duration and an unknown verbosity fall back to the defaults 7 and NORMAL when
			// read.
			var xml = "<LogsSettingsInfo><Duration>0</Duration><Verbosity>LOUD</Verbosity></LogsSettingsInfo>";
			var info = (LogsSettingsInfo)new XmlSerializer(typeof(LogsSettingsInfo)).Deserialize(new StringReader(xml));
			Assert.Equal(7, info.LogsDuration);
			Assert.Equal("NORMAL", info.LogsVerbosity);
		}

		#endregion
	}
}
