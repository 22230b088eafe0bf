// Example of the Braranex SDK: logs to a file through LoggingService, traces to an XML file through TracingService,
// and asks the ART server (here its stand-in, stubs/ArtServer) for a token through ClientHostFactory.
// Usage: LibraryExample.exe <ART port> <username> <password>
using System;
using System.IO;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs;
using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;
using Braranex.Aves.RemoteTasks.WCF;
using Braranex.Aves.RemoteTasks.WCF.Contracts;
using Braranex.SDK.Logging;
using Braranex.SDK.Tracing;

namespace Braranex.Examples
{
	/// <summary>
	/// Callback messages are dispatched without posting them to the synchronization context of the
	/// thread that opened the channel.
	/// </summary>
	[CallbackBehavior(UseSynchronizationContext = false)]
	class StatusCallback : IInternalRequestsServiceCallback
	{
		/// <summary>
		/// The example begins no task, so no status change is expected and the handler stays empty.
		/// The class exists because the duplex client takes a callback instance through its
		/// InstanceContext.
		/// </summary>
		public void OnTaskExecutionStatusChanged(OnTaskExecutionStatusChangedDTO response) { }
	}

	static class Program
	{
		/// <summary>
		/// Reads args[0] to args[2] as port, username and password with no count check, so fewer
		/// than three arguments throw IndexOutOfRangeException.
		/// </summary>
		static void Main(string[] args)
		{
			string outDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Output");
			string artBaseUri = "net.tcp://127.0.0.1:" + args[0] + "/Aves/";

			// Leaving these using blocks disposes both services, and LoggingService.Dispose writes
			// every queued log then, so the file listing after the blocks sees complete files.
			using (ILoggingService logs = LoggingService.GetNew(LogVerbosityLevels.Normal))
			using (ITracingService traces = TracingService.GetNew(new TracingServiceSettings()))
			{
				Exception error;
				logs.AddAppender(IndentedTabbedFileLogAppender.GetNew(outDir, "example.log"));
				traces.AddAppender(XmlFilesTracingAppender.TryGetNew(new XmlFilesTracingAppenderSettings(outDir, "", "example", "xml"), out error));
				ITraceItem begin = traces.TraceMethodBegin();

				var settings = new ClientHostFactorySettings(Utils.GetInternalServiceUri(artBaseUri), Utils.GetInternalStreamingServiceUri(artBaseUri),
					new InstanceContext(new StatusCallback()));
				IInternalRequestsServiceWithCallback client = ClientHostFactory.CreateInternalRequestsClient(settings, null);
				var acquired = client.AcquireAuthenticationToken(new AcquireAuthorizationTokenDTO(new AuthenticationDataDTO(args[1], args[2]),
					new AuthenticationContextDTO(Environment.UserName, Environment.MachineName, "LibraryExample", "1.0", null, null)));
				Console.WriteLine("AcquireAuthenticationToken: {0} {1}", acquired.Header.ResultCode, acquired.ReleasedToken);
				var released = client.ReleaseAuthenticationToken(new ReleaseAuthorizationTokenDTO(acquired.ReleasedToken));
				Console.WriteLine("ReleaseAuthenticationToken: {0}", released.Header.ResultCode);
				((ICommunicationObject)client).Abort();

				// AppendInfo takes only string parameters, so the result code is turned into text
				// with ToString here.
				logs.AppendInfo("Token {0} acquired and released ({1})", acquired.ReleasedToken, released.Header.ResultCode.ToString());
				traces.TraceData("ART answer", TraceAttachedDataContexts.None, acquired.Header.ResultCode.ToString(), TraceRawDataTypes.Text, begin);
				traces.TraceMethodEnd(begin);
			}
			Console.WriteLine("Log and trace files in {0}:", outDir);
			foreach (string file in Directory.GetFiles(outDir, "*", SearchOption.AllDirectories))
			{ Console.WriteLine("  {0}", file); }
		}
	}
}
