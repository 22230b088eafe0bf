/*
 * Tests a helper library that builds WCF bindings, hosts services and creates client proxies,
 * using a one-method echo contract. The binding tests check preset timeouts, message sizes,
 * security and transfer modes. The host tests open a service on a free loopback port or a unique
 * pipe name, then call it through a matching client proxy. Call aborts each client channel after
 * use, and each closed-over host is aborted in a finally block.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Web;
using Braranex.SDK.Net;
using Braranex.SDK.Net.WCF;
using Xunit;

namespace Braranex.Tests
{
	[ServiceContract]
	public interface IEchoService
	{
		[OperationContract]
		[WebInvoke]
		string Echo(string text);
	}

	public class EchoService : IEchoService
	{
		public string Echo(string text)
		{
			// "fail" makes the service throw, so the debugging test can see whether the
			// exception's message reaches the client.
			if (text == "fail")
				throw new InvalidOperationException("echo failed");
			return "echo:" + text;
		}
	}

	public class WcfTests
	{
		/// <summary>Distinct free ports: all are held until each is known.</summary>
		internal static int[] FreePorts(int count)
		{
			var listeners = new TcpListener[count];
			var ports = new int[count];
			for (int i = 0; i < count; i++)
			{
				// Port 0 asks the OS for any free port. The ports are released before returning,
				// so another process could take one before the service binds to it.
				listeners[i] = new TcpListener(IPAddress.Loopback, 0);
				listeners[i].Start();
				ports[i] = ((IPEndPoint)listeners[i].LocalEndpoint).Port;
			}
			foreach (var listener in listeners)
				listener.Stop();
			return ports;
		}

		static int FreePort()
		{
			return FreePorts(1)[0];
		}

		static string Call(IEchoService client, string text)
		{
			// Abort rather than Close: Close throws on a faulted channel, so after a failed call
			// it would hide the fault, while Abort never waits or throws.
			try { return client.Echo(text); }
			finally { ((IClientChannel)client).Abort(); }
		}

		[Fact]
		public void BindingFactory_GivesPresetTimeoutsAndSizes()
		{
			var tcp = BindingFactory.GetTcpBinding();
			System.ServiceModel.Channels.Binding[] bindings = { tcp, BindingFactory.GetBasicHttpBinding(), BindingFactory.GetWebHttpBinding(),
				BindingFactory.GetWsHttpBinding(), BindingFactory.GetWsDualHttpBinding(), BindingFactory.GetNamedPipeBinding(false) };
			foreach (var binding in bindings)
			{
				// All six bindings share a one-minute open timeout and ten-minute send and receive
				// timeouts.
				Assert.Equal(TimeSpan.FromMinutes(1), binding.OpenTimeout);
				Assert.Equal(TimeSpan.FromMinutes(10), binding.SendTimeout);
				Assert.Equal(TimeSpan.FromMinutes(10), binding.ReceiveTimeout);
			}
			Assert.Equal(int.MaxValue, tcp.MaxReceivedMessageSize);
			Assert.Equal(int.MaxValue, tcp.MaxBufferSize);
			Assert.Equal(int.MaxValue, BindingFactory.GetBasicHttpBinding().MaxReceivedMessageSize);
			Assert.Equal(int.MaxValue, BindingFactory.GetWebHttpBinding().MaxBufferSize);
			Assert.Equal(int.MaxValue, BindingFactory.GetNamedPipeBinding(false).MaxReceivedMessageSize);
			// Security is switched off on the TCP, dual and WS bindings.
			Assert.Equal(SecurityMode.None, tcp.Security.Mode);
			Assert.Equal(TcpClientCredentialType.None, tcp.Security.Transport.ClientCredentialType);
			Assert.Equal(WSDualHttpSecurityMode.None, BindingFactory.GetWsDualHttpBinding().Security.Mode);
			Assert.Equal(MessageCredentialType.None, BindingFactory.GetWsHttpBinding().Security.Message.ClientCredentialType);
		}

		[Theory]
		[InlineData(true, TransferMode.Streamed, WSMessageEncoding.Mtom)]
		[InlineData(false, TransferMode.Buffered, WSMessageEncoding.Text)]
		public void BindingFactory_StreamedOrBuffered(bool streamed, TransferMode mode, WSMessageEncoding httpEncoding)
		{
			// Streamed switches the TCP, pipe and basic HTTP bindings to Streamed transfer, and
			// switches basic HTTP to MTOM encoding; buffered keeps Text.
			Assert.Equal(mode, BindingFactory.GetTcpBinding(streamed).TransferMode);
			Assert.Equal(mode, BindingFactory.GetNamedPipeBinding(streamed).TransferMode);
			Assert.Equal(mode, BindingFactory.GetBasicHttpBinding(streamed).TransferMode);
			Assert.Equal(httpEncoding, BindingFactory.GetBasicHttpBinding(streamed).MessageEncoding);
		}

		[Fact]
		public void BindingFactory_KeepsTheTcpSecurityGiven()
		{
			var security = new NetTcpSecurity { Mode = SecurityMode.Transport };

			var binding = BindingFactory.GetTcpBinding(false, security);

			// The security object passed in is used as given; it is not replaced or copied.
			Assert.Same(security, binding.Security);
			Assert.Equal(SecurityMode.Transport, binding.Security.Mode);
		}

		[Fact]
		public void TcpService_IsCalledByTcpClient()
		{
			string uri = "net.tcp://127.0.0.1:" + FreePort() + "/Echo";
			// Not closed: on Mono 6.8 closing a net.tcp host may crash the process (its listener accepts again once stopped)
			ServiceHostFactory.GetNewAsTcpService<IEchoService>(typeof(EchoService), uri, "echo_tcp", false, false, true);
			// The client URI has a trailing slash that the host's URI lacks, and the call still
			// reaches the service.
			var client = ClientProxyFactory.CreateNewTcpClient<IEchoService>(uri + "/", BindingFactory.GetTcpBinding(), null);

			Assert.Equal("echo:tcp", Call(client, "tcp"));
		}

		[Fact]
		public void BasicHttpService_ServesWsdl_AndIsCalledThroughDefaultProxySettings()
		{
			string baseUri = "http://127.0.0.1:" + FreePort() + "/Echo/";
			// baseUri is passed as the base address, and the WSDL is then fetched from it with
			// ?wsdl.
			var host = ServiceHostFactory.GetNewAsBasicHttpService<IEchoService>(typeof(EchoService), baseUri + "basic", "echo_basic", baseUri, false, false, true);
			try
			{
				string wsdl;
				// Proxy is null so the request goes straight to loopback rather than through a
				// system proxy.
				using (var web = new WebClient { Proxy = null })
					wsdl = web.DownloadString(baseUri + "?wsdl");
				var client = ClientProxyFactory.CreateNewBasicHttpClient<IEchoService>(baseUri + "basic",
					BindingFactory.GetBasicHttpBinding(), new ProxySettings(true, true, null, null));

				Assert.Contains("wsdl:definitions", wsdl);
				Assert.Contains("IEchoService", wsdl);
				Assert.Equal("echo:basic", Call(client, "basic"));
			}
			finally { host.Abort(); }
		}

		[Fact]
		public void WebHttpService_IsCalledByWebHttpClient()
		{
			string baseUri = "http://127.0.0.1:" + FreePort() + "/Echo/";
			var host = ServiceHostFactory.GetNewAsWebHttpService<IEchoService>(typeof(EchoService), baseUri + "web", "echo_web", baseUri, false, true);
			try
			{
				var client = ClientProxyFactory.CreateNewWebHttpClient<IEchoService>(baseUri + "web",
					BindingFactory.GetWebHttpBinding(), new ProxySettings(true, true, null, null));

				Assert.Equal("echo:web", Call(client, "web"));
			}
			finally { host.Abort(); }
		}

		[Fact]
		public void NamedPipeService_Opens()
		{
			var host = ServiceHostFactory.GetNewAsNamedPipeService<IEchoService>(typeof(EchoService),
				"net.pipe://localhost/BraranexTests/" + Guid.NewGuid().ToString("N"), "echo_pipe", false, false, true);
			try
			{
				Assert.Equal(CommunicationState.Opened, host.State);
			}
			finally { host.Abort(); }
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ServiceHost_WithDebugging_SendsTheExceptionDetail(bool enableDebugging)
		{
			string uri = "net.tcp://127.0.0.1:" + FreePort() + "/Echo";
			// Not closed, as in TcpService_IsCalledByTcpClient
			ServiceHostFactory.GetNewAsTcpService<IEchoService>(typeof(EchoService), uri, "echo_tcp", false, enableDebugging, true);
			var client = ClientProxyFactory.CreateNewTcpClient<IEchoService>(uri, BindingFactory.GetTcpBinding(), null);

			// ThrowsAny also accepts FaultException subclasses. With debugging on, the fault
			// message carries the service's "echo failed"; with it off, it does not.
			var fault = Assert.ThrowsAny<FaultException>(() => Call(client, "fail"));
			Assert.Equal(enableDebugging, fault.Message.Contains("echo failed"));
		}

		[Fact]
		public void ClientProxyFactory_RefusesAnEmptyUriOrANullBinding()
		{
			// A whitespace-only or empty URI raises ArgumentNullException too, not only a null
			// binding.
			Assert.Throws<ArgumentNullException>(() => ClientProxyFactory.CreateNewTcpClient<IEchoService>(" ", BindingFactory.GetTcpBinding(), null));
			Assert.Throws<ArgumentNullException>(() => ClientProxyFactory.CreateNewTcpClient<IEchoService>("net.tcp://127.0.0.1:1/Echo", null, null));
			Assert.Throws<ArgumentNullException>(() => ClientProxyFactory.CreateNewBasicHttpClient<IEchoService>("", BindingFactory.GetBasicHttpBinding(), null));
			Assert.Throws<ArgumentNullException>(() => ClientProxyFactory.CreateNewWebHttpClient<IEchoService>("http://127.0.0.1:1/Echo", null, null));
		}
	}
}
