using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Braranex.Aves.RemoteTasks.WCF
{
    /// <summary>
    /// Implements methods to configure a host
    /// </summary>
    public static class ClientHostFactory
    {
        /// <summary>
        /// Creates a client for the InternalRequestsService endpoint
        /// </summary>
        /// <param name="settings">Settings for the client host</param>
        /// <param name="selfHostingID">
        /// The id set for the host, used to create the endpoint,
        /// can be null or empty if not using self hosted tasks
        /// </param>
        public static Contracts.IInternalRequestsServiceWithCallback CreateInternalRequestsClient(
            ClientHostFactorySettings settings, string selfHostingID)
        {
            if (settings == null)
            {
                throw new ArgumentException("The parameter 'settings' cannot be null");
            }
            Binding binding;
            if (string.IsNullOrWhiteSpace(selfHostingID))
            {
                binding = SDK.Net.WCF.BindingFactory.GetTcpBinding(false);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            else
            {
                binding = SDK.Net.WCF.BindingFactory.GetNamedPipeBinding(false);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            return CreateDuplexHostClient<Contracts.IInternalRequestsServiceWithCallback>
                (settings.ServiceUri, binding, settings.Context);
        }

        /// <summary>
        /// Creates a client for the InternalStreamingRequestsService endpoint
        /// </summary>
        /// <param name="settings">Settings for the client host</param>
        /// <param name="selfHostingID">
        /// The id set for the host, used to create the endpoint,
        /// can be null or empty if not using self hosted tasks
        /// </param>
        public static Contracts.IInternalStreamingRequestsService CreateInternalStreamingRequestsClient(
            ClientHostFactorySettings settings, string selfHostingID)
        {
            if (settings == null)
            {
                throw new ArgumentException("The parameter 'settings' cannot be null");
            }
            Binding binding;
            if (string.IsNullOrWhiteSpace(selfHostingID))
            {
                binding = SDK.Net.WCF.BindingFactory.GetTcpBinding(true);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            else
            {
                binding = SDK.Net.WCF.BindingFactory.GetNamedPipeBinding(true);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            return CreateHostClient<Contracts.IInternalStreamingRequestsService>
                (settings.StreamingServiceUri, binding);
        }

        /// <summary>
        /// Creates a client for the external service endpoint
        /// </summary>
        /// <param name="settings">Settings for the client host</param>
        public static Contracts.IExternalRequestsService CreateExternalServiceClient(
            ClientHostFactorySettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("The parameter 'settings' cannot be null");
            }
            Binding binding;
            if (settings.ServiceUri.StartsWith("net.tcp://", StringComparison.OrdinalIgnoreCase))
            {
                binding = SDK.Net.WCF.BindingFactory.GetTcpBinding();
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            else if (settings.ServiceUri.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                binding = SDK.Net.WCF.BindingFactory.GetWsDualHttpBinding();
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            else
            {
                throw new Exception("Unsupported hosting protocol for ART External Service");
            }
            return CreateDuplexHostClient<Contracts.IExternalRequestsService>
                (settings.ServiceUri, binding, settings.Context);
        }

        /// <summary>
        /// Creates a client for the external streaming service endpoint
        /// </summary>
        /// <param name="settings">Settings for the client host</param>
        public static Contracts.IExternalStreamingRequestsService CreateExternalStreamingServiceClient(
            ClientHostFactorySettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("The parameter 'settings' cannot be null");
            }
            Binding binding;
            if (settings.ServiceUri.StartsWith("net.tcp://", StringComparison.OrdinalIgnoreCase))
            {
                binding = SDK.Net.WCF.BindingFactory.GetTcpBinding(true);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
                return CreateHostClient<Contracts.IExternalStreamingRequestsService>
                    (settings.StreamingServiceUri, binding);
            }
            else if (settings.ServiceUri.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                binding = SDK.Net.WCF.BindingFactory.GetBasicHttpBinding(true);
                binding.SendTimeout = settings.SendTimeout;
                binding.ReceiveTimeout = settings.ReceiveTimeout;
            }
            else
            {
                throw new Exception("Unsupported hosting protocol for ART External Service");
            }
            return CreateHostClient<Contracts.IExternalStreamingRequestsService>
                (settings.StreamingServiceUri, binding);
        }

        /// <summary>
        /// Creates a client
        /// </summary>
        /// <typeparam name="T">Contract type</typeparam>        
        /// <param name="serviceUri">Service URI </param>
        /// <param name="binding">Client binding</param>
        /// <returns>Client channel</returns>
        private static T CreateHostClient<T>(string serviceUri, Binding binding)
        {
            serviceUri = serviceUri.TrimEnd().TrimEnd('/');
            var channelFactory = new ChannelFactory<T>(binding, new EndpointAddress(serviceUri));
            return channelFactory.CreateChannel();
        }

        private static T CreateDuplexHostClient<T>(string serviceUri, Binding binding, InstanceContext ctx)
        {
            serviceUri = serviceUri.TrimEnd().TrimEnd('/');
            var channelFactory = new DuplexChannelFactory<T>(ctx, binding, new EndpointAddress(serviceUri));
            return channelFactory.CreateChannel();
        }
    }
}
