/*
 * Exercises a tracing service that queues trace items and writes them through an XML file
 * appender, plus two performance-tracing services. Each test gets its own temporary base folder,
 * removed in Dispose, so file listings only see that test's output. Most tests build the service
 * through NewService with AutoFlush off, so nothing reaches disk until Flush or Dispose runs. The
 * tests then list the files with TraceFiles and parse them with ReadTraces to check element order,
 * types and contents. The remaining tests cover settings validation, size parsing, rolling to
 * numbered files, clearing expired files and activity timing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Braranex.SDK.Tracing;
using Braranex.SDK.Tracing.Performance;
using Xunit;

namespace Braranex.Tests
{
	public class TracingTests : IDisposable
	{
		/// <summary>
		/// xUnit creates one class instance per test, so each test gets its own GUID folder ("N"
		/// format: 32 hex digits, no dashes) and tests never read each other's files.
		/// </summary>
		private readonly string _BaseDir = Path.Combine(Path.GetTempPath(), "BraranexTracing_" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			// Tests that never write leave no folder behind, and Directory.Delete would throw on a
			// missing one.
			if (Directory.Exists(_BaseDir))
				Directory.Delete(_BaseDir, true);
		}

		private static TracingServiceSettings ServiceSettings()
		{
			TracingServiceSettings s = new TracingServiceSettings();
			// With AutoFlush off, each test decides when traces are written.
			// AutoFlush_WritesQueuedTracesOnTimer needs the timer, so it builds its settings
			// directly instead.
			s.AutoFlush = false;
			return s;
		}

		private ITracingService NewService(TracingServiceSettings serviceSettings, XmlFilesTracingAppenderSettings appenderSettings)
		{
			ITracingService svc = TracingService.GetNew(serviceSettings);
			Exception ex;
			XmlFilesTracingAppender appender = XmlFilesTracingAppender.TryGetNew(appenderSettings, out ex);
			// Fails at once if the appender settings were refused, or if the service did not
			// accept the appender, rather than later with no files.
			Assert.Null(ex);
			Assert.True(svc.AddAppender(appender));
			return svc;
		}

		private string[] TraceFiles()
		{
			// Sorted so that assertions on file order do not depend on the file system's listing
			// order. It returns an empty array when nothing has created the folder.
			return Directory.Exists(_BaseDir) ? Directory.GetFiles(_BaseDir, "*", SearchOption.AllDirectories).OrderBy(f => f).ToArray() : new string[0];
		}

		// The file is an xml declaration, a Header node and one Trace node per item: read them under one root
		private static XElement[] ReadTraces(string path)
		{
			// The declaration is removed because it may only open a document, and the parsed text
			// is wrapped in an element below.
			string text = Regex.Replace(File.ReadAllText(path), @"<\?xml[^>]*\?>", string.Empty);
			XElement root = XElement.Parse("<Root>" + text + "</Root>");
			// A file without a Header fails the test here.
			Assert.NotNull(root.Element("Header"));
			return root.Elements("Trace").ToArray();
		}

		[Fact]
		public void TracesWithoutGroup_Flush_WritesOneTraceElementPerItem()
		{
			ITracingService svc = NewService(ServiceSettings(), new XmlFilesTracingAppenderSettings(_BaseDir, @"<TRACE_DATE|yyyyMMdd>\<BLOCK_ID>", "app<BLOCK_ID>", "trace.xml"));

			ITraceItem begin = svc.TraceMethodBegin();
			svc.Trace("step one", begin);
			svc.TraceError("text error", begin);
			svc.TraceError(new InvalidOperationException("boom"), begin);
			svc.TraceData("saving", TraceAttachedDataContexts.DataSaving, "<Order Id=\"7\" />", TraceRawDataTypes.Xml, begin);
			svc.TraceMethodEnd(begin);
			svc.Flush(true);

			// This uses today's date again, so a run crossing midnight between Flush and this line
			// would expect the wrong folder.
			string expected = Path.Combine(_BaseDir, DateTime.Now.ToString("yyyyMMdd"), "app.trace.xml");
			Assert.Equal(new[] { expected }, TraceFiles());

			XElement[] traces = ReadTraces(expected);
			// A plain Trace is typed UNKNOWN, and both TraceError overloads give ERROR.
			Assert.Equal(new[] { "METHOD_BEGIN", "UNKNOWN", "ERROR", "ERROR", "DATA", "METHOD_END" }, traces.Select(t => (string)t.Attribute("type")).ToArray());
			// ContextData starts with the caller's full method name, which here is this test.
			Assert.All(traces, t => Assert.StartsWith(typeof(TracingTests).FullName + "." + nameof(TracesWithoutGroup_Flush_WritesOneTraceElementPerItem), (string)t.Element("ContextData")));
			Assert.All(traces, t => Assert.Null(t.Element("GroupID")));

			// Only the item from TraceMethodBegin lacks a SourceTraceID; each later item, given
			// begin, points back to begin.ID.
			Assert.Equal(begin.ID, (string)traces[0].Element("ID"));
			Assert.Null(traces[0].Element("SourceTraceID"));
			Assert.All(traces.Skip(1), t => Assert.Equal(begin.ID, (string)t.Element("SourceTraceID")));
			// The closing item records the time elapsed since its source item was created.
			Assert.NotNull(traces[5].Element("Elapsed").Attribute("FromSourceCreation"));

			Assert.Equal("step one", (string)traces[1].Element("Message"));
			Assert.Equal("text error", (string)traces[2].Element("Message"));
			// A text error attaches nothing. An exception error takes the exception's Message and
			// attaches its text under the ERROR context.
			Assert.Null(traces[2].Element("AttachedDataContext"));
			Assert.Equal("boom", (string)traces[3].Element("Message"));
			Assert.Equal("ERROR", (string)traces[3].Element("AttachedDataContext"));
			Assert.Contains("System.InvalidOperationException: boom", (string)traces[3].Element("AttachedData"));
			Assert.Equal("DATA_SAVING", (string)traces[4].Element("AttachedDataContext"));
			Assert.Equal("<Order Id=\"7\" />", (string)traces[4].Element("AttachedData"));
			svc.Dispose();
		}

		[Fact]
		public void TracesWithGroup_Dispose_WritesInTheGroupFolderAndFile()
		{
			ITracingService svc = NewService(ServiceSettings(), new XmlFilesTracingAppenderSettings(_BaseDir, @"<TRACE_DATE|yyyyMMdd>\<BLOCK_ID>", "app<BLOCK_ID>", ".trace.xml"));
			// The group ID begins with "job__" and fills both BLOCK_ID placeholders, giving
			// <base>/<today>/<group ID>/app<group ID>.trace.xml.
			TracesGroup group = TracesGroup.GetsNewTracingBlockID("job");

			ITraceItem begin = svc.TraceMethodBegin(group);
			svc.Trace("step", group, begin);
			svc.TraceError(new ArgumentException("bad"), group, begin);
			svc.TraceData("loaded", TraceAttachedDataContexts.DataLoaded, "{\"a\":1}", TraceRawDataTypes.JSon, group, begin);
			svc.TraceMethodEnd(group, begin);
			// There is no Flush call; Dispose alone writes the queued items.
			svc.Dispose();

			string expected = Path.Combine(_BaseDir, DateTime.Now.ToString("yyyyMMdd"), group.ID, "app" + group.ID + ".trace.xml");
			Assert.StartsWith("job__", group.ID);
			Assert.Equal(new[] { expected }, TraceFiles());

			XElement[] traces = ReadTraces(expected);
			Assert.Equal(new[] { "METHOD_BEGIN", "UNKNOWN", "ERROR", "DATA", "METHOD_END" }, traces.Select(t => (string)t.Attribute("type")).ToArray());
			Assert.All(traces, t => Assert.Equal(group.ID, (string)t.Element("GroupID")));
			// Every grouped item also records the time elapsed since the group was created.
			Assert.All(traces, t => Assert.NotNull(t.Element("Elapsed").Attribute("FromGroupCreation")));
			Assert.Equal("DATA_LOADED", (string)traces[3].Element("AttachedDataContext"));
			Assert.Equal("{\"a\":1}", (string)traces[3].Element("AttachedData"));
		}

		[Fact]
		public void FlushNotAll_WritesAtMostMaxDequeuedLogPerFlush()
		{
			TracingServiceSettings settings = ServiceSettings();
			settings.MaxDequeuedLogPerFlush = 2;
			// An empty folder pattern puts the file directly in the base folder, as app.xml.
			ITracingService svc = NewService(settings, new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "xml"));

			ITraceItem begin = svc.TraceMethodBegin();
			svc.Trace("a", begin);
			svc.Trace("b", begin);
			// Three items are queued, but Flush(false) takes only two of them; Dispose then
			// appends the third to the same file.
			svc.Flush(false);
			Assert.Equal(2, ReadTraces(TraceFiles().Single()).Length);

			svc.Dispose();
			Assert.Equal(3, ReadTraces(TraceFiles().Single()).Length);
		}

		[Fact]
		public void AutoFlush_WritesQueuedTracesOnTimer()
		{
			TracingServiceSettings settings = new TracingServiceSettings();
			// AutoFlush keeps its value from new settings, and a short queue expiration lets the
			// timer write soon.
			settings.LogsQueueExpiration = 100;
			ITracingService svc = NewService(settings, new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "xml"));

			svc.Trace("queued", null);
			// Polls up to 200 times at 50 ms, about 10 seconds, and stops as soon as a file
			// appears.
			for (int i = 0; i < 200 && TraceFiles().Length == 0; i++)
				Thread.Sleep(50);
			Assert.Single(TraceFiles());
			svc.Dispose(); // waits for the timer's flush that created the file

			Assert.Equal("queued", (string)ReadTraces(TraceFiles().Single()).Single().Element("Message"));
		}

		[Fact]
		public void TryGetNew_WithoutSettings_ReturnsNullAndTheError()
		{
			Exception ex;
			Assert.Null(XmlFilesTracingAppender.TryGetNew(null, out ex));
			// The failure is returned through the out parameter as an ArgumentException instead of
			// being thrown.
			Assert.IsType<ArgumentException>(ex);
		}

		[Theory]
		[InlineData("", "app", "xml")]
		[InlineData("base", " ", "xml")]
		[InlineData("base", "app", null)]
		public void AppenderSettings_RefuseEmptyBaseDirFileNameOrExtension(string baseDir, string fileName, string extension)
		{
			// Each row has one bad value: an empty base folder, a whitespace-only file name, or a
			// null extension.
			Assert.Throws<ArgumentException>(() => new XmlFilesTracingAppenderSettings(baseDir, null, fileName, extension));
		}

		[Fact]
		public void FilePastMaximumSize_GoesOnInNumberedFiles()
		{
			XmlFilesTracingAppenderSettings appenderSettings = new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "xml");
			// "1Kb" is 1024 bytes, as the conversion rows below show with 10Kb being 10240.
			appenderSettings.MaximumFileSize = "1Kb";
			ITracingService svc = NewService(ServiceSettings(), appenderSettings);

			svc.Trace("small", null);
			svc.Flush(true);
			svc.Trace("still under the size", null);
			svc.Flush(true);
			Assert.Single(TraceFiles());

			// The size is checked before a flush writes, not after. So "big" (1500 characters)
			// still lands in app.xml, and the next flush, seeing the file over 1024 bytes, starts
			// app^1.xml. "big again" then overfills app^1.xml in the same way, and "after big
			// again" opens app^2.xml.
			svc.TraceData("big", TraceAttachedDataContexts.DataSaved, new string('x', 1500), TraceRawDataTypes.Text, null);
			svc.Flush(true);
			svc.Trace("after big 1", null);
			svc.Flush(true);
			svc.Trace("after big 2", null);
			svc.Flush(true);
			svc.TraceData("big again", TraceAttachedDataContexts.DataSaved, new string('y', 1500), TraceRawDataTypes.Text, null);
			svc.Flush(true);
			svc.Trace("after big again", null);
			svc.Dispose();

			string[] files = TraceFiles();
			Assert.Equal(new[] { "app.xml", "app^1.xml", "app^2.xml" }, files.Select(Path.GetFileName).ToArray());
			Assert.Equal(new[] { "small", "still under the size", "big" }, ReadTraces(files[0]).Select(t => (string)t.Element("Message")).ToArray());
			Assert.Equal(new[] { "after big 1", "after big 2", "big again" }, ReadTraces(files[1]).Select(t => (string)t.Element("Message")).ToArray());
			Assert.Equal(new[] { "after big again" }, ReadTraces(files[2]).Select(t => (string)t.Element("Message")).ToArray());
		}

		[Fact]
		public void ClearExpiredTraces_DeletesOldFilesAndEmptyFoldersKeepsNewer()
		{
			// Two files are 8 hours old and one is 1 hour old, against a 4-hour expiration set
			// below.
			string oldDir = Path.Combine(_BaseDir, "old");
			string newDir = Path.Combine(_BaseDir, "new");
			Directory.CreateDirectory(oldDir);
			Directory.CreateDirectory(newDir);
			string oldFile = Path.Combine(oldDir, "a.trace.xml");
			string newFile = Path.Combine(newDir, "b.trace.xml");
			string oldOther = Path.Combine(newDir, "c.txt");
			foreach (string f in new[] { oldFile, newFile, oldOther })
				File.WriteAllText(f, "x");
			File.SetLastWriteTime(oldFile, DateTime.Now.AddHours(-8));
			File.SetLastWriteTime(newFile, DateTime.Now.AddHours(-1));
			File.SetLastWriteTime(oldOther, DateTime.Now.AddHours(-8));

			TracingServiceSettings settings = ServiceSettings();
			settings.TracesFilesLifeLengthUnit = TracingService.TracesExpirationUnits.Hours;
			settings.TracesExpirationTime = 4;
			settings.CleanModality = CleanModalities.Never;
			ITracingService svc = NewService(settings, new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "trace.xml"));

			Assert.True(((TracingService)svc).ClearExpiredTraces());
			svc.Dispose();

			// The old .trace.xml file goes, and its folder, now empty, goes with it. b.trace.xml
			// is too new to remove. c.txt is old but not of the appender's extension, so it stays.
			Assert.False(Directory.Exists(oldDir));
			Assert.True(File.Exists(newFile));
			Assert.True(File.Exists(oldOther));
		}

		[Theory]
		[InlineData(CleanModalities.OnDispose, false)]
		[InlineData(CleanModalities.Never, true)]
		public void Dispose_ClearsExpiredTracesOnlyWhenCleanModalityIsOnDispose(CleanModalities modality, bool kept)
		{
			Directory.CreateDirectory(_BaseDir);
			string oldFile = Path.Combine(_BaseDir, "a.xml");
			File.WriteAllText(oldFile, "x");
			// Twenty days old, so the OnDispose row only passes if the default expiration is
			// shorter than that.
			File.SetLastWriteTime(oldFile, DateTime.Now.AddDays(-20));

			TracingServiceSettings settings = ServiceSettings();
			settings.CleanModality = modality;
			// Nothing is traced; cleaning is the only effect of creating and disposing the
			// service.
			NewService(settings, new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "xml")).Dispose();

			Assert.Equal(kept, File.Exists(oldFile));
		}

		[Theory]
		[InlineData("10Kb", 10240UL)]
		[InlineData("2", 2097152UL)]
		[InlineData("1 gb", 1073741824UL)]
		[InlineData("7B", 7UL)]
		public void GetFileSizeInBytes_ConvertsSizes(string size, ulong bytes)
		{
			Assert.Equal(bytes, XmlFilesTracingAppender.GetFileSizeInBytes(size));
		}

		[Theory]
		[InlineData("")]
		[InlineData("Mb")]
		[InlineData("10Tb")]
		public void GetFileSizeInBytes_RefusesWhatIsNotASize(string size)
		{
			// Rejected inputs are an empty string, a unit with no number, and an unknown unit. The
			// MaximumFileSize setter applies the same check.
			Assert.Throws<ArgumentException>(() => XmlFilesTracingAppender.GetFileSizeInBytes(size));
			XmlFilesTracingAppenderSettings settings = new XmlFilesTracingAppenderSettings(_BaseDir, "", "app", "xml");
			Assert.Throws<ArgumentException>(() => settings.MaximumFileSize = size);
		}

		[Fact]
		public void PerformanceTracing_TimesNamedActivities()
		{
			CommonPerformanceTracingService svc = new CommonPerformanceTracingService();
			// A fixed start makes elapsed values exact: 1500 ms reads back as 1.5 seconds.
			DateTime start = new DateTime(2020, 1, 1, 10, 0, 0);
			svc.StartActivity("load", start);
			svc.StopActivity("load", start.AddMilliseconds(1500));
			Assert.Equal(1500, svc.GetActivity("load").ElapsedMilliseconds);
			Assert.Equal(1.5, svc.GetActivity("load").ElapsedSeconds);

			svc.StartActivity("run");
			// A running activity has no Elapsed until it is stopped.
			Assert.Null(svc.GetActivity("run").Elapsed);
			svc.StopActivity("run");
			Assert.True(svc.GetActivity("run").Elapsed >= TimeSpan.Zero);

			Assert.Null(svc.GetActivity("unknown"));
			svc.StopActivity("unknown");
			// The IDs are ordered before comparing because the order of GetActivities is not
			// relied on.
			Assert.Equal(new[] { "load", "run" }, svc.GetActivities().Select(a => a.ID).OrderBy(k => k).ToArray());

			svc.Clear();
			Assert.Empty(svc.GetActivities());
			svc.Dispose();
		}

		[Fact]
		public void PerformanceTracing_RestartReplacesActivityAndStopBeforeStartHasNoElapsed()
		{
			CommonPerformanceTracingService svc = new CommonPerformanceTracingService();
			DateTime start = new DateTime(2020, 1, 1, 10, 0, 0);
			svc.StartActivity("a", start);
			svc.StopActivity("a", start.AddSeconds(1));
			// Starting an existing ID again replaces its start time and clears its stop time.
			svc.StartActivity("a", start.AddSeconds(5));
			Assert.Equal(start.AddSeconds(5), svc.GetActivity("a").StartTime);
			Assert.Null(svc.GetActivity("a").StopTime);

			// A stop earlier than the start leaves Elapsed null, and ElapsedMilliseconds reports
			// -1.
			svc.StopActivity("a", start);
			Assert.Null(svc.GetActivity("a").Elapsed);
			Assert.Equal(-1, svc.GetActivity("a").ElapsedMilliseconds);
		}

		[Fact]
		public void NullPerformanceTracing_TakesEveryCallAndRecordsNothing()
		{
			// Every call is accepted, Persist included, and nothing is recorded.
			IPerfomanceTracingService svc = new NullPerformanceTracingService();
			svc.StartActivity("a");
			svc.StartActivity("b", DateTime.Now);
			svc.StopActivity("a");
			svc.StopActivity("b", DateTime.Now);
			svc.Persist(true);
			Assert.Null(svc.GetActivity("a"));
			Assert.Empty(svc.GetActivities());
			svc.Clear();
			svc.Dispose();
		}
	}
}
