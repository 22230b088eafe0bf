// STAND-IN for Stampa.Engine.exe, the legacy Aves print renderer, which is not part of this project.
// It renders nothing: it takes the first argument that names an existing file (ABAL text), and writes
// that text to <parent of its own folder>\Temp\<file name>.PDF, the file Stampa looks for and sends to Aves.
// A name ending in .HDN loses that ending, and a first line @HIDDEN (added by Stampa) is left out.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Braranex.Aves.RemoteTasks.LegacyTools.Stubs
{
	static class StampaEngine
	{
		static int Main(string[] args)
		{
			string inputFilePath = args.FirstOrDefault(a => File.Exists(a));
			if (inputFilePath == null)
			{
				Console.Error.WriteLine("Stampa.Engine: no input file");
				return 1;
			}

			string text = Braranex.SDK.AvesUtils.File.ReadAllAbalTextFile(inputFilePath);
			if (text.StartsWith("@HIDDEN"))
			{
				int lineEnd = text.IndexOf('\n');
				text = lineEnd < 0 ? string.Empty : text.Substring(lineEnd + 1);
			}

			string fileName = Path.GetFileName(inputFilePath);
			if (fileName.EndsWith(".HDN", StringComparison.OrdinalIgnoreCase))
			{
				fileName = fileName.Substring(0, fileName.Length - 4);
			}

			string progDirectoryPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			string tempDirectoryPath = Path.Combine(Directory.GetParent(progDirectoryPath).FullName, "Temp");
			Directory.CreateDirectory(tempDirectoryPath);
			string outFilePath = Path.Combine(tempDirectoryPath, fileName + ".PDF");
			Braranex.SDK.AvesUtils.File.WriteAllTextOnAbalTextFile(outFilePath, text);
			Console.WriteLine("Stampa.Engine: {0} -> {1}", inputFilePath, outFilePath);
			return 0;
		}
	}
}
