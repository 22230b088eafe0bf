/*
 * Checks the remote tasks WCF layer end to end against one ArtServer hosted in this process and
 * shared by the class. Clients from ClientHostFactory acquire a token, begin a task, upload its
 * attachment and confirm it; then, through the URIs the confirmation returns, external clients
 * read the task, download the attachment and set its status, which comes back through the duplex
 * callback of the internal client. The other tests check the URI builders and the DataContract and
 * XML round trips of DTOs and settings. Each test opens its own clients and aborts them in
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Braranex.Aves.RemoteTasks.DTOs;
using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;
using Braranex.Aves.RemoteTasks.SharedSettings;
using Braranex.Aves.RemoteTasks.WCF;
using Braranex.Aves.RemoteTasks.WCF.Contracts;
using Braranex.SDK.CommonsUtils;
using Braranex.Stubs.ArtServer;
using ResultHeaderDTO = Braranex.Aves.RemoteTasks.DTOs.Results.ResultHeaderDTO;
using Xunit;

namespace Braranex.Tests
{
	/// <summary>
	/// One ART stand-in, hosted in this process, for the whole class. Not closed: on Mono 6.8 closing a net.tcp host
	/// may crash the process (its listener accepts again once stopped).
	/// </summary>
	public class ArtServerFixture
	{
		/// <summary>
		/// A random password per fixture means only AcquireToken calls that pass this value are
		/// accepted.
		/// </summary>
		public readonly string Password = Guid.NewGuid().ToString("N");
		public readonly ArtServer Server;

		public ArtServerFixture()
		{
			Server = new ArtServer("aves", Password, WcfTests.FreePorts(4));
		}
	}

	public class RemoteTasksTests : IClassFixture<ArtServerFixture>
	{
		/// <summary>
		/// UseSynchronizationContext = false lets WCF run the callback on its own thread, so it can
		/// arrive while the test thread is blocked in Wait.
		/// </summary>
		[CallbackBehavior(UseSynchronizationContext = false)]
		class StatusCallback : IInternalRequestsServiceCallback, IExternalRequestsServiceCallback
		{
			public OnTaskExecutionStatusChangedDTO Received;
			public readonly ManualResetEventSlim Arrived = new ManualResetEventSlim();

			public void OnTaskExecutionStatusChanged(OnTaskExecutionStatusChangedDTO response)
			{
				// Received is stored before Set, so a caller whose Wait has returned reads the new
				// value.
				Received = response;
				Arrived.Set();
			}
		}

		readonly ArtServerFixture _Art;

		public RemoteTasksTests(ArtServerFixture art)
		{
			_Art = art;
		}

		ClientHostFactorySettings InternalSettings(object callback)
		{
			// The InstanceContext wraps the callback object, which makes the client duplex and
			// routes status changes to it.
			return new ClientHostFactorySettings(_Art.Server.InternalServiceUri, _Art.Server.InternalStreamingServiceUri, new InstanceContext(callback));
		}

		static string AcquireToken(IInternalRequestsServiceWithCallback client, string password)
		{
			// The user name "aves" matches the one the fixture gave the server.
			var request = new AcquireAuthorizationTokenDTO(new AuthenticationDataDTO("aves", password),
				new AuthenticationContextDTO("user", "machine", "Tests", "1.0", "C1", null));
			return client.AcquireAuthenticationToken(request).ReleasedToken;
		}

		static void Close(params object[] clients)
		{
			// Abort is used rather than Close, and OfType skips nulls, so clients never created
			// (still null) pass harmlessly.
			foreach (var client in clients.OfType<ICommunicationObject>())
				client.Abort();
		}

		[Fact]
		public void InternalClient_AcquiresAndReleasesAToken_AndARefusedTokenIsSaid()
		{
			var client = ClientHostFactory.CreateInternalRequestsClient(InternalSettings(new StatusCallback()), null);
			try
			{
				string token = AcquireToken(client, _Art.Password);
				var released = client.ReleaseAuthenticationToken(new ReleaseAuthorizationTokenDTO(token));
				// The token was released on the line before, so beginning a task with it must fail
				// with the invalid-token code.
				var begun = client.BeginClientTask(new BeginClientTaskDTO { AuthorizationToken = token, ModuleName = "print" });
				// A wrong password returns a result code and a null token instead of throwing; the
				// context may be null.
				var refused = client.AcquireAuthenticationToken(new AcquireAuthorizationTokenDTO(new AuthenticationDataDTO("aves", "wrong"), null));

				Assert.False(string.IsNullOrEmpty(token));
				Assert.Equal(ResultCodes.OK, released.Header.ResultCode);
				Assert.Equal(ResultCodes.AutenticationFailedDueToInvalidToken, begun.Header.ResultCode);
				Assert.Equal(ResultCodes.AutenticationFailedDueToInvalidCredentials, refused.Header.ResultCode);
				Assert.Null(refused.ReleasedToken);
			}
			finally { Close(client); }
		}

		[Fact]
		public void ClientTask_IsBegunConfirmedDownloadedAndItsStatusComesBackThroughTheCallback()
		{
			var callback = new StatusCallback();
			var settings = InternalSettings(callback);
			var internalClient = ClientHostFactory.CreateInternalRequestsClient(settings, "");
			var uploader = ClientHostFactory.CreateInternalStreamingRequestsClient(settings, null);
			IExternalRequestsService external = null;
			IExternalStreamingRequestsService downloader = null;
			try
			{
				string token = AcquireToken(internalClient, _Art.Password);
				var begun = internalClient.BeginClientTask(new BeginClientTaskDTO { AuthorizationToken = token, ModuleName = "print",
					ModuleVersion = new TaskModuleCompactVersionDTO(2, 1), OperationName = "PrintPdf", ParametersSerialized = "<copies>2</copies>" });
				// Bytes 0 to 255 repeat, so a reordered or truncated download would not compare
				// equal.
				byte[] content = Enumerable.Range(0, 4000).Select(i => (byte)i).ToArray();
				var uploaded = uploader.UploadClientTaskAttachment(new UploadClientTaskAttachmentDTO { AuthorizationToken = token, TaskID = begun.TaskID,
					FileName = "doc.pdf", FileLength = content.Length, FileStream = new MemoryStream(content) });
				var confirmed = internalClient.ConfirmClientTask(new ConfirmClientTaskDTO(token, begun.TaskID));

				// the remote machine's side, through the URIs the confirmation gave
				var externalSettings = new ClientHostFactorySettings(confirmed.ExternalServiceUri, confirmed.ExternalStreamingServiceUri, new InstanceContext(new StatusCallback()));
				external = ClientHostFactory.CreateExternalServiceClient(externalSettings);
				downloader = ClientHostFactory.CreateExternalStreamingServiceClient(externalSettings);
				var task = external.GetClientTask(new GetClientTaskDTO(token, begun.TaskID));
				byte[] downloaded;
				StreamedTaskAttachmentInfoDTO downloadedInfo;
				// The attachment ID comes from the task read back, so the download depends on the
				// upload having been recorded.
				using (var download = downloader.DownloadClientTaskAttachment(new DownloadClientTaskAttachmentDTO(token, begun.TaskID, task.Attachments[0].ID)))
				using (var copy = new MemoryStream())
				{
					download.AttachmentStream.CopyTo(copy);
					downloaded = copy.ToArray();
					downloadedInfo = download.AttachmentInfo;
				}
				var updated = external.UpdateClientTaskExecutionStatus(new ClientTaskExecutionStatusUpdateDTO(token, begun.TaskID, TaskExecutionStatus.TaskExecutionSucceeded, "printed"));

				Assert.Equal(ResultCodes.OK, begun.Header.ResultCode);
				Assert.Equal(ResultCodes.OK, uploaded.Header.ResultCode);
				Assert.Equal(ResultCodes.OK, confirmed.Header.ResultCode);
				Assert.Equal(ResultCodes.OK, task.Header.ResultCode);
				Assert.Equal("PrintPdf", task.OperationName);
				Assert.Equal("2.1.0.0", task.ModuleVersion.ToString());
				Assert.Equal("<copies>2</copies>", task.ParametersSerialized);
				Assert.Equal("doc.pdf", task.Attachments.Single().FileName);
				Assert.Equal(content, downloaded);
				Assert.Equal("doc.pdf", downloadedInfo.FileName);
				Assert.Equal(content.Length, downloadedInfo.FileSize);
				Assert.Equal(ResultCodes.OK, updated.Header.ResultCode);
				// The status was set through the external client, yet the callback of the internal
				// client receives it; the wait allows 10 s.
				Assert.True(callback.Arrived.Wait(TimeSpan.FromSeconds(10)));
				Assert.Equal(begun.TaskID, callback.Received.TaskID);
				Assert.Equal(TaskExecutionStatus.TaskExecutionSucceeded, callback.Received.Status);
				Assert.Equal("printed", callback.Received.ServiceMessage);
			}
			finally { Close(internalClient, uploader, external, downloader); }
		}

		[Fact]
		public void ExternalClients_RefuseAnUnsupportedSchemeOrNoSettings()
		{
			// Only the URI scheme matters here: ftp is refused with a plain Exception, and both
			// external factories give the same message.
			var settings = new ClientHostFactorySettings("ftp://127.0.0.1/Aves/art.external/v1", "ftp://127.0.0.1/Aves/art.external_streamed/v1", null);

			var plain = Assert.Throws<Exception>(() => ClientHostFactory.CreateExternalServiceClient(settings));
			var streaming = Assert.Throws<Exception>(() => ClientHostFactory.CreateExternalStreamingServiceClient(settings));

			Assert.Equal("Unsupported hosting protocol for ART External Service", plain.Message);
			Assert.Equal("Unsupported hosting protocol for ART External Service", streaming.Message);
			// Null settings are refused with ArgumentException.
			Assert.Throws<ArgumentException>(() => ClientHostFactory.CreateExternalServiceClient(null));
			Assert.Throws<ArgumentException>(() => ClientHostFactory.CreateInternalRequestsClient(null, null));
		}

		[Fact]
		public void Utils_BuildsTheSelfHostingUris()
		{
			// Self-hosted internal services use net.pipe, and external ones use http on port
			// 55000, under "Aves/" plus the given ID.
			Assert.Equal("net.pipe://art-host/Aves/abc/art.internal/v1", Utils.GetInternalServiceSelfHostingUri("abc", "art-host"));
			Assert.Equal("net.pipe://art-host/Aves/abc/art.internal_streamed/v1", Utils.GetInternalStreamingServiceSelfHostingUri("abc", "art-host"));
			Assert.Equal("http://art-host:55000/Aves/abc/art.external/v1", Utils.GetExternalServiceSelfHostingUri("abc", "art-host"));
			Assert.Equal("http://art-host:55000/Aves/abc/art.external_streamed/v1", Utils.GetExternalStreamingServiceSelfHostingUri("abc", "art-host"));
			// no host name given: this machine's
			Assert.Equal("net.pipe://" + Environment.MachineName + "/Aves/abc/art.internal/v1", Utils.GetInternalServiceSelfHostingUri("abc", null));
			Assert.Equal("http://" + Environment.MachineName + ":55000/Aves/abc/art.external_streamed/v1", Utils.GetExternalStreamingServiceSelfHostingUri("abc", " "));
		}

		[Theory]
		[InlineData("http://server/Aves")]
		[InlineData("http://server/Aves/")]
		public void Utils_BuildsTheIisUris(string baseUri)
		{
			// A trailing slash on the base URI is tolerated, giving no double slash.
			Assert.Equal("http://server/Aves/art.internal/v1", Utils.GetInternalServiceUri(baseUri));
			Assert.Equal("http://server/Aves/art.internal_streamed/v1", Utils.GetInternalStreamingServiceUri(baseUri));
			Assert.Equal("http://server/Aves/art.external/v1", Utils.GetExternalServiceUri(baseUri));
			Assert.Equal("http://server/Aves/art.external_streamed/v1", Utils.GetExternalStreamingServiceUri(baseUri));
		}

		/// <summary>
		/// Writes with DataContractSerializer and reads back from the same stream; the Position
		/// reset is needed because the read starts where the write ended.
		/// </summary>
		static T ThroughDataContract<T>(T dto)
		{
			var serializer = new DataContractSerializer(typeof(T));
			using (var stream = new MemoryStream())
			{
				serializer.WriteObject(stream, dto);
				stream.Position = 0;
				return (T)serializer.ReadObject(stream);
			}
		}

		[Fact]
		public void DataContractDtos_RoundTrip()
		{
			// Header, source, version, attachments and text members must survive the DataContract
			// round trip.
			var task = new GetClientTaskResultDTO(new ResultHeaderDTO(ResultCodes.InvalidTaskStatus, "not yet"), new PublicResultSourceInfoDTO { FullUserName = "DOM\\user", ApplicationVersion = "5.1" })
			{
				TaskID = "T1", ModuleName = "print", ModuleVersion = new TaskModuleVersionDTO(new Version(1, 2, 3, 4)), OperationName = "PrintPdf",
				ConfigurationSerialized = "<c/>", ParametersSerialized = "<p/>", Attachments = new[] { new TaskAttachmentInfoDTO("A1", "doc.pdf", 1234) }
			};
			var acquire = new AcquireAuthorizationTokenDTO(new AuthenticationDataDTO("u", "p"), new AuthenticationContextDTO("user", "machine", "app", "1.0", "C1", "C2"));
			var update = new ClientTaskExecutionStatusUpdateDTO("tok", "T1", TaskExecutionStatus.TaskExecutionFailed, "no printer");

			var taskBack = ThroughDataContract(task);
			var acquireBack = ThroughDataContract(acquire);
			var updateBack = ThroughDataContract(update);
			var confirmedBack = ThroughDataContract(ConfirmClientTaskResultDTO.GetAsOK("net.tcp://h/a", "net.tcp://h/s"));
			var changedBack = ThroughDataContract(new OnTaskExecutionStatusChangedDTO("T1", TaskExecutionStatus.TaskExecutionAborted, "stopped"));

			Assert.Equal(ResultCodes.InvalidTaskStatus, taskBack.Header.ResultCode);
			Assert.Equal("not yet", taskBack.Header.ResultMessage);
			Assert.Equal("DOM\\user", taskBack.Source.FullUserName);
			Assert.Equal("1.2.3.4", taskBack.ModuleVersion.ToString());
			Assert.Equal("doc.pdf/1234", taskBack.Attachments.Single().FileName + "/" + taskBack.Attachments.Single().FileLength);
			// The password field carries the given value unchanged.
			Assert.Equal("p", acquireBack.AuthenticationData.EncryptedPassword);
			Assert.Equal("C2", acquireBack.Context.SecondaryCustomerIdentifier);
			Assert.Equal(TaskExecutionStatus.TaskExecutionFailed, updateBack.Status);
			Assert.Equal("no printer", updateBack.ServiceMessage);
			Assert.Equal(ResultCodes.OK, confirmedBack.Header.ResultCode);
			Assert.Equal("net.tcp://h/s", confirmedBack.ExternalStreamingServiceUri);
			Assert.Equal(TaskExecutionStatus.TaskExecutionAborted, changedBack.Status);
		}

		[Fact]
		public void ClipboardRequest_RoundTripsThroughXmlAndClone()
		{
			// The XML carries the request date as an attribute in compact date and time form with
			// milliseconds, and the format version as an attribute.
			var request = new ClipboardClientActionRequestDTO("tok", "T1", new DateTime(2024, 2, 29, 23, 59, 58, 765), "net.tcp://h/a", "net.tcp://h/s");

			string xml = ObjectsUtils.ConvertToXML(request);
			var back = ObjectsUtils.GetInstanceFromXML<ClipboardClientActionRequestDTO>(xml);
			// Clone gives a new instance whose members equal the original's, the same as the XML
			// round trip.
			var clone = (ClipboardClientActionRequestDTO)request.Clone();

			Assert.Contains("<ART.ClientActionRequest", xml);
			Assert.Contains("Date=\"20240229T235958765\"", xml);
			Assert.Contains("Version=\"2\"", xml);
			foreach (var copy in new[] { back, clone })
			{
				Assert.Equal(request.RequestDate, copy.RequestDate);
				Assert.Equal("tok", copy.AuthorizationToken);
				Assert.Equal("T1", copy.TaskID);
				Assert.Equal("net.tcp://h/s", copy.StreamingServiceUri);
				Assert.Equal(ClipboardClientActionRequestDTO.CURRENT_VERSION, copy.Version);
			}
			Assert.NotSame(request, clone);
		}

		[Fact]
		public void Settings_RoundTripThroughXml_AndMissingElementsKeepTheirDefaults()
		{
			// UseDefaultCredentials and EncryptedUserDomainName are not set, so the round trip
			// must keep their defaults, true and null.
			var proxy = new ProxySettingsInfo { UseProxyServer = false, UseDefaultProxyServer = false, ProxyServerName = "proxy:8080", EncryptedUsername = "eu", EncryptedPassword = "ep" };
			var updates = new SoftwareUpdatesSettingsInfo { CheckInterval = 5, UpdateModality = SoftwareUpdatesSettingsInfo.UpdateModalities.AskBeforeInstall, SoftwareUpdatesUri = "http://updates/art" };

			string updatesXml = ObjectsUtils.ConvertToXML(updates);
			var proxyBack = ObjectsUtils.GetInstanceFromXML<ProxySettingsInfo>(ObjectsUtils.ConvertToXML(proxy));
			var updatesBack = ObjectsUtils.GetInstanceFromXML<SoftwareUpdatesSettingsInfo>(updatesXml);
			var proxyDefaults = ObjectsUtils.GetInstanceFromXML<ProxySettingsInfo>("<ProxySettingsInfo />");
			var updatesDefaults = ObjectsUtils.GetInstanceFromXML<SoftwareUpdatesSettingsInfo>("<SoftwareUpdatesSettingsInfo />");

			Assert.False(proxyBack.UseProxyServer);
			Assert.False(proxyBack.UseDefaultProxyServer);
			Assert.True(proxyBack.UseDefaultCredentials);
			Assert.Equal("proxy:8080", proxyBack.ProxyServerName);
			Assert.Equal("ep", proxyBack.EncryptedPassword);
			Assert.Null(proxyBack.EncryptedUserDomainName);
			// UpdateModality is written as a code string such as ASK_BEFORE and read back to the
			// enum value.
			Assert.Contains("<UpdateModality>ASK_BEFORE</UpdateModality>", updatesXml);
			Assert.Equal(SoftwareUpdatesSettingsInfo.UpdateModalities.AskBeforeInstall, updatesBack.UpdateModality);
			Assert.Equal(5, updatesBack.CheckInterval);
			Assert.Equal("http://updates/art", updatesBack.SoftwareUpdatesUri);
			// An empty element keeps every default: all three proxy flags true, a 30 check
			// interval, default credentials, automatic install and the built-in updates URI.
			Assert.True(proxyDefaults.UseProxyServer && proxyDefaults.UseDefaultProxyServer && proxyDefaults.UseDefaultCredentials);
			Assert.Equal("http://updates.softwarehouse.example/public/Aves/ART/Client", updatesDefaults.SoftwareUpdatesUri);
			Assert.Equal(30, updatesDefaults.CheckInterval);
			Assert.True(updatesDefaults.UseDefaultCredentials);
			Assert.Equal(SoftwareUpdatesSettingsInfo.UpdateModalities.InstallUpdatesAutomatically, updatesDefaults.UpdateModality);
		}
	}
}
