/*
 * Runs the built Stampa.exe under Mono as a separate process and checks the PDF it leaves under
 * OutDir/Temp and the rows it appends to a shared log file. The test-mode window and the
 * input-file and parent-process helpers are called in process. RunStampa and
 * MissingInputFile_ShowsTheNotFoundBox hold a static lock while they note the log's length, run
 * Stampa and read back only what was appended, so each test sees its own rows. Each test instance
 * gets a private temporary work directory for input files and mono copies; Dispose kills any
 * process started by StartAvesNet and deletes that directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Braranex.Aves.RemoteTasks.LegacyTools;
using Braranex.Aves.RemoteTasks.LegacyTools.Utils;
using Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc;
using Xunit;
using InputUtils = Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc.Utils;

namespace Braranex.Tests
{
	/// <summary>
	/// The Stampa program as its users run it: the built out/Prog/Stampa.exe, with the stand-ins Stampa.Engine.exe and AvesNet.
	/// </summary>
	public class StampaTests : IDisposable
	{
		/// <summary>
		/// One level above the test assembly's base directory; Prog, Temp and the folder that
		/// StartAvesNet runs from all sit under it.
		/// </summary>
		private static readonly string OutDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
		private static readonly string ProgDir = Path.Combine(OutDir, "Prog");
		/// <summary>
		/// Stampa appends to this file on each run; tests read only the bytes added after the
		/// length they recorded.
		/// </summary>
		private static readonly string LogFile = Path.Combine(ProgDir, "Log", "LegacyTools", "ArchiviaDoc.log");
		/// <summary>
		/// Static, so Stampa runs from any instance of this class happen one at a time; otherwise
		/// two runs could mix their rows in one log slice.
		/// </summary>
		private static readonly object RunLock = new object();
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own directory; the
		/// space in the name has to survive StartStampa's quoting.
		/// </summary>
		private readonly string _WorkDir = Path.Combine(Path.GetTempPath(), "stampa " + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Kept so Dispose can kill the process if the test ends before doing so itself.
		/// </summary>
		private Process _AvesNet = null;

		public StampaTests()
		{
			Directory.CreateDirectory(_WorkDir);
		}

		/// <summary>
		/// Kills the started process only if it is still running, then removes the work directory
		/// with all its contents.
		/// </summary>
		public void Dispose()
		{
			if (_AvesNet != null && !_AvesNet.HasExited)
			{ _AvesNet.Kill(); }
			Directory.Delete(_WorkDir, true);
		}

		private string NewInputFile(string extension, string text)
		{
			// A space and eight random hex digits keep names distinct and put a space in the path;
			// the file is written with the library's own text-file writer, which the test reads
			// back with the matching reader.
			string path = Path.Combine(_WorkDir, "PROVA " + Guid.NewGuid().ToString("N").Substring(0, 8) + extension);
			Braranex.SDK.AvesUtils.File.WriteAllTextOnAbalTextFile(path, text);
			return path;
		}

		/// <summary>
		/// Output is named after the input file with ".PDF" appended, e.g. "PROVA 1a2b3c4d.TXT"
		/// gives "PROVA 1a2b3c4d.TXT.PDF".
		/// </summary>
		private static string PdfOf(string inputFilePath)
		{
			return Path.Combine(OutDir, "Temp", Path.GetFileName(inputFilePath) + ".PDF");
		}

		// Runs Stampa to its end; returns what it appended to its log
		private static string RunStampa(params string[] args)
		{
			lock (RunLock)
			{
				// Recorded before the start so ReadLogFrom returns only this run's rows; a missing
				// log counts as length 0 and is read from its beginning.
				long logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
				using (var process = StartStampa(args))
				{
					// A run still alive after 60 seconds is killed before the assert, so a modal
					// box cannot leave the process waiting forever.
					bool exited = process.WaitForExit(60000);
					if (!exited)
					{ process.Kill(); }
					Assert.True(exited, "Stampa did not end (an error box is open?)");
				}
				return ReadLogFrom(logStart);
			}
		}

		private static Process StartStampa(string[] args)
		{
			// Stampa.exe runs under mono, with each argument wrapped in double quotes so that a
			// path containing spaces stays one argument.
			var psInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgDir, "Stampa.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
			// Must be false for EnvironmentVariables to apply to the started process.
			psInfo.UseShellExecute = false;
			// MONO_IOMAP=all lets Mono resolve backslash paths and file names whose case differs.
			psInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			return Process.Start(psInfo);
		}

		private static string ReadLogFrom(long start)
		{
			// FileShare.ReadWrite lets the log open while another handle may still be writing to
			// it.
			using (var fs = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				// Skips the rows written before the run and decodes the rest as UTF-8.
				fs.Seek(start, SeekOrigin.Begin);
				return new StreamReader(fs, Encoding.UTF8).ReadToEnd();
			}
		}

		// AvesNet stand-in, started through a copy of mono named AvesNet so that its process is seen under that name
		private Process StartAvesNet()
		{
			// A fresh GUID subdirectory on each call, so a new copy named AvesNet never collides
			// with an earlier one.
			string monoCopy = Path.Combine(Directory.CreateDirectory(Path.Combine(_WorkDir, Guid.NewGuid().ToString("N"))).FullName, "AvesNet");
			File.Copy("/usr/bin/mono-sgen", monoCopy);
			// Makes the copy executable before it is started.
			Process.Start("chmod", "+x \"" + monoCopy + "\"").WaitForExit();
			var psInfo = new ProcessStartInfo(monoCopy, "\"" + Path.Combine(OutDir, "AvesNet", "AvesNet.exe") + "\"");
			psInfo.UseShellExecute = false;
			psInfo.RedirectStandardOutput = true;
			_AvesNet = Process.Start(psInfo);
			// The first output line must start with the name and the process id; reading it also
			// waits until the process is up before the test uses its id.
			Assert.StartsWith("AvesNet " + _AvesNet.Id.ToString(), _AvesNet.StandardOutput.ReadLine());
			return _AvesNet;
		}

		#region Stampa runs and its test window

		[Fact]
		public void WithoutAvesParent_CompatibilityModePrintsThroughTheEngine()
		{
			string input = NewInputFile(".TXT", "Fattura n. 1\r\nTotale: 10 €\r\n");

			string log = RunStampa(input);

			// The PDF read back must hold exactly the input text, CRLF line ends and euro sign
			// included, and the log must report that compatibility mode started.
			Assert.Equal("Fattura n. 1\r\nTotale: 10 €\r\n", Braranex.SDK.AvesUtils.File.ReadAllAbalTextFile(PdfOf(input)));
			Assert.Contains("modalità compatibile avviata", log);
			// Removed because Temp is shared and a later run would find the old file.
			File.Delete(PdfOf(input));
		}

		[Fact]
		public void WithAvesNetParentOrAnyOtherProcess_EndsInCompatibilityMode()
		{
			string input = NewInputFile(".TXT", "Stampa con Aves");
			var avesNet = StartAvesNet();

			// A real parent-program id still ends in compatibility mode.
			string log = RunStampa("-PID=" + avesNet.Id.ToString(), input);
			Assert.True(File.Exists(PdfOf(input)));
			Assert.Contains("modalità compatibile avviata", log);
			File.Delete(PdfOf(input));

			// The test runner's own id belongs to neither that program nor a missing process; the
			// run must still produce the PDF and log no ERROR row.
			log = RunStampa("-PID=" + Process.GetCurrentProcess().Id.ToString(), input);
			Assert.True(File.Exists(PdfOf(input)));
			Assert.DoesNotContain("ERROR", log);
			File.Delete(PdfOf(input));
		}

		[Fact]
		public void TestMode_ListsAvesNetProcesses_AndReturnsTheSelectedOne()
		{
			var avesNet = StartAvesNet();
			using (var form = new TestForm())
			{
				form.Show();
				Application.DoEvents();
				// Show followed by DoEvents handles the form's load, so the list is filled before
				// the controls are looked up by name.
				var list = (ListView)form.Controls.Find("ProcsList", true)[0];
				var button = (Button)form.Controls.Find("UseSelectedAvesBtn", true)[0];
				Assert.Equal("VisualizzaDoc - Test mode", form.Text);
				Assert.Contains(avesNet.Id.ToString(), list.Items.Cast<ListViewItem>().Select(i => i.Text));

				// Nothing selected: the box asks for a process and the form stays open
				list.SelectedItems.Clear();
				string boxText = null;
				// PerformClick blocks while the modal box runs its own message loop, so this timer
				// ticks inside that loop, finds the box as the only other open form, reads its
				// non-public msgbox_text field and closes it, which lets the click return.
				var closer = new System.Windows.Forms.Timer { Interval = 200 };
				closer.Tick += (s, e) =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
					if (box == null) { return; }
					closer.Stop();
					boxText = (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
					box.Close();
				};
				closer.Start();
				button.PerformClick();
				Assert.Equal("Selezionare un processo per continuare", boxText);
				Assert.Equal(DialogResult.None, form.DialogResult);

				// "Aggiorna" reloads the list: the ended process is gone
				avesNet.Kill();
				avesNet.WaitForExit();
				// The refresh link's private handler is invoked by reflection with null arguments
				// to reload the list after the process has exited.
				typeof(TestForm).GetMethod("UpdateProcsListLink_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(form, new object[] { null, null });
				Assert.DoesNotContain(avesNet.Id.ToString(), list.Items.Cast<ListViewItem>().Select(i => i.Text));
			}

			// A second process and a fresh form, since the first process was killed.
			avesNet = StartAvesNet();
			using (var form = new TestForm())
			{
				form.Show();
				Application.DoEvents();
				var list = (ListView)form.Controls.Find("ProcsList", true)[0];
				list.SelectedItems.Clear();
				// Only the new process's row is selected, so the click must close the form with OK
				// and return that process.
				list.Items.Cast<ListViewItem>().First(i => i.Text == avesNet.Id.ToString()).Selected = true;
				((Button)form.Controls.Find("UseSelectedAvesBtn", true)[0]).PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal(avesNet.Id, form.SelectedProcess.Id);
			}
		}

		[Fact]
		public void TestMode_ClosingTheWindowEndsTheProgram()
		{
			using (var form = new TestForm())
			{
				// ShowDialog blocks, so the timer closes the form from inside its message loop
				// after 100 ms.
				var closer = new System.Windows.Forms.Timer { Interval = 100 };
				closer.Tick += (s, e) => { closer.Stop(); form.Close(); };
				closer.Start();
				// Closing instead of choosing must not give OK, and SelectedProcess stays null.
				Assert.NotEqual(DialogResult.OK, form.ShowDialog());
				Assert.Null(form.SelectedProcess);
			}
		}

		[Fact]
		public void MissingInputFile_ShowsTheNotFoundBox()
		{
			// The same lock and log offset as RunStampa, but Stampa is not awaited: the missing
			// file makes it open a box and keep running.
			lock (RunLock)
			{
				long logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
				using (var process = StartStampa(new[] { Path.Combine(_WorkDir, "MANCA.TXT") }))
				{
					string log = string.Empty;
					// Polls every 100 ms for up to 100 tries, about ten seconds, until the
					// exception name appears in the new log rows.
					for (int i = 0; i < 100 && !log.Contains("LegacyToolInputFileNotFoundException"); i++)
					{
						Thread.Sleep(100);
						log = File.Exists(LogFile) ? ReadLogFrom(logStart) : string.Empty;
					}
					Assert.Contains("LegacyToolInputFileNotFoundException", log);
					// Still running means the box holds the program; it is killed here because
					// nothing closes the box.
					Assert.False(process.HasExited, "the box should hold the program");
					process.Kill();
				}
			}
		}

		[Fact]
		public void EachRunLogsTabSeparatedRows_WithTheCommandLine()
		{
			string input = NewInputFile(".STX", "riga");

			string log = RunStampa(input);

			// The file's first line, after any UTF-8 byte order mark is removed, is the
			// tab-separated column header starting with date, time and severity.
			Assert.True(File.ReadAllLines(LogFile).First().TrimStart('\uFEFF').StartsWith("[DATE]\t[TIME]\t[SEVERITY]\t"));
			string commandLineRow = log.Split('\n').First(l => l.Contains("Program.Main]"));
			// Exactly four tab-separated fields in the row from Program.Main, so the logged
			// command line adds no tabs.
			Assert.Equal(4, commandLineRow.Split('\t').Length);
			Assert.Contains(Path.GetFileName(input), log);
			File.Delete(PdfOf(input));
		}

		#endregion

		#region Input file, parent process and argument checks

		[Fact]
		public void IsValidInputFilePath_WantsAnExistingFileOfAnAvesTextExtension()
		{
			// An upper-case .TXT and a lower-case .ave pass; a .PDF, a missing path, a directory
			// named like a text file and an empty string fail.
			Assert.True(InputUtils.IsValidInputFilePath(NewInputFile(".TXT", "x")));
			Assert.True(InputUtils.IsValidInputFilePath(NewInputFile(".ave", "x")));
			Assert.False(InputUtils.IsValidInputFilePath(NewInputFile(".PDF", "x")));
			Assert.False(InputUtils.IsValidInputFilePath(Path.Combine(_WorkDir, "MANCA.TXT")));
			Assert.False(InputUtils.IsValidInputFilePath(Directory.CreateDirectory(Path.Combine(_WorkDir, "DIR.TXT")).FullName));
			Assert.False(InputUtils.IsValidInputFilePath(""));
		}

		[Fact]
		public void GetProcessInfo_KnowsAvesNet_RefusesOthers_AndMarksAMissingProcessUnavailable()
		{
			var avesNet = StartAvesNet();

			// The id must be recognised as the AvesNet type with connection id "NET_" plus the
			// process id, e.g. "NET_4321" for id 4321.
			var info = LegacyToolsUtils.GetProcessInfo(avesNet.Id);
			Assert.Equal(LegacyToolParentProcessInfo.ProcessTypes.AvesNet, info.ProcessType);
			Assert.Equal("NET_" + avesNet.Id.ToString(), info.AavesConnectionID);

			// The test runner's process is of no known type and gets null, while an id with no
			// process gets an info object marked unavailable.
			Assert.Null(LegacyToolsUtils.GetProcessInfo(Process.GetCurrentProcess().Id));
			Assert.False(LegacyToolsUtils.GetProcessInfo(-1).ProcessIsAvailable);
			// On Mono the parent's id cannot be read (kernel32): the parent is unavailable
			Assert.False(LegacyToolsUtils.GetParentProcessInfoFromParentProcess(Process.GetCurrentProcess().Id).ProcessIsAvailable);
		}

		[Fact]
		public void ArgumentParsing_IgnoresABadPid_AndTakesTheFirstValidInputFile()
		{
			string other = NewInputFile(".PDF", "non questo");
			string input = NewInputFile(".TXT", "questo");

			// "-PID=abc" is not a number, and the .PDF file fails the input check, so the .TXT
			// after it is taken and the run goes on in compatibility mode with no ERROR row.
			string log = RunStampa("-PID=abc", "-C", other, input);

			Assert.Contains("modalità compatibile avviata", log);
			Assert.DoesNotContain("ERROR", log);
			File.Delete(PdfOf(other));
		}

		#endregion
	}
}
