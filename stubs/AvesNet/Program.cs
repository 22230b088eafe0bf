// STAND-IN for AvesNet, the Aves host program, which is not part of this project.
// It hosts the LegacyTools service that Stampa calls, at
// net.pipe://localhost/Aves/LegacyTools/v1/NET_<its pid>/LegacyTools_V1_NET_<its pid>, writes each request
// it gets to standard output, and answers PrintDocument by calling back OnAvesHaveProcessedRequest.
// It prints nothing. Run it under the name AvesNet (Stampa looks the process up by that name):
// on Mono, through a copy of the mono binary named AvesNet.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Results;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using Braranex.SDK.Net.WCF;

namespace Braranex.Aves.RemoteTasks.LegacyTools.Stubs
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class LegacyToolsService : ILegacyToolsService
	{
		public LegacyRequestResultDTO ArchiveDocument(ArchiviationRequestDTO request) { return Answer("ArchiveDocument", request); }
		public LegacyRequestResultDTO DeleteArchive(DeleteArchiveRequestDTO request) { return Answer("DeleteArchive", request); }
		public LegacyRequestResultDTO SendArchiveViaMail(SendArchiveViaEmailRequestDTO request) { return Answer("SendArchiveViaMail", request); }
		public LegacyRequestResultDTO ShowArchive(ShowArchiveRequestDTO request) { return Answer("ShowArchive", request); }
		public LegacyRequestResultDTO NavigateTo(NavigateToRequestDTO request) { return Answer("NavigateTo", request); }
		public LegacyRequestResultDTO MailTo(MailToRequestDTO request) { return Answer("MailTo", request); }

		public LegacyRequestResultDTO PrintDocument(PrintDocumentRequestDTO request)
		{
			var result = Answer("PrintDocument", request);
			var callback = OperationContext.Current.GetCallbackChannel<ILegacyToolsServiceCallback>();
			callback.OnAvesHaveProcessedRequest(new OnAvesHaveProcessedRequestResultDTO(File.Exists(request.DocumentPath)));
			return result;
		}

		private static LegacyRequestResultDTO Answer(string operation, object request)
		{
			using (var writer = new StringWriter())
			{
				using (var xmlWriter = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
				{
					new DataContractSerializer(request.GetType()).WriteObject(xmlWriter, request);
				}
				Console.WriteLine("{0}: {1}", operation, writer.ToString());
			}
			return new LegacyRequestResultDTO();
		}
	}

	static class AvesNet
	{
		static void Main(string[] args)
		{
			string connectionID = "NET_" + Process.GetCurrentProcess().Id.ToString();
			var host = new ServiceHost(typeof(LegacyToolsService), new Uri(Constants.LEGACY_TOOLS_SERVICE_V1_URI_PREFIX + connectionID));
			host.AddServiceEndpoint(typeof(ILegacyToolsService), BindingFactory.GetNamedPipeBinding(false), Constants.LEGACY_TOOLS_SERVICE_V1_ENDPOINT_PREFIX + connectionID);
			host.Open();
			Console.WriteLine("AvesNet {0}: listening at {1}/LegacyTools_V1_{2}", Process.GetCurrentProcess().Id, host.BaseAddresses[0], connectionID);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
