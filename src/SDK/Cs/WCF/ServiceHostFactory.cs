/*
 * Creates WCF service hosts for a service contract from a settings object. It has shortcut methods
 * for TCP, basic HTTP, web HTTP, dual HTTP and named-pipe hosting. Each shortcut fills a
 * ServiceHostCreationSettings with one endpoint whose binding comes from BindingFactory, then
 * passes it to CreateNew. CreateNew builds the host and adds every endpoint with its behaviors. It
 * turns on HTTP GET metadata when an endpoint address starts with http, can turn on exception
 * details, and opens the host when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Braranex.SDK.Net.WCF;

namespace Braranex.SDK.Net.WCF
{
    public static class ServiceHostFactory
    {
        #region methods

        public static ServiceHost CreateNew<SERVICE_INTERFACE>(Type serviceType, ServiceHostCreationSettings settings)
        {
            // Set inside the endpoint loop and read after it, because metadata depends on whether
            // any endpoint uses an http address.
            bool withSupportedHttpProtocols = false;
            ServiceHost serviceHost;

            // With no metadata URI the host has no base address. With one, that URI becomes the
            // base address for relative endpoint addresses.
            if (settings.MetadataServiceUri == null)
            {
                serviceHost = new ServiceHost(serviceType);
            }
            else
            {
                serviceHost = new ServiceHost(serviceType, settings.MetadataServiceUri);
            }
            
            // settings.Endpoints must be set, because the foreach throws NullReferenceException on
            // a null collection.
            foreach (var endpoint in settings.Endpoints)
            {
                // A null EndpointUri becomes an empty relative address, which is resolved against
                // the base address.
                ServiceEndpoint endpt = serviceHost.AddServiceEndpoint(typeof(SERVICE_INTERFACE), endpoint.EndpointBinding, endpoint.EndpointUri == null ? string.Empty : endpoint.EndpointUri.AbsoluteUri);

                endpt.Name = endpoint.EndpointName;
                if (endpoint.EndpointUri != null && endpoint.EndpointUri.AbsoluteUri.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
                    withSupportedHttpProtocols = true;

                if (endpoint.EndpointBehaviors != null)
                {
                    foreach (var behavior in endpoint.EndpointBehaviors)
                    {
                        endpt.Behaviors.Add(behavior);
                    }
                }
            }

            //enable meta data
            if (withSupportedHttpProtocols)
            {
                // Serves metadata over HTTP GET at MetadataServiceUri.
                ServiceMetadataBehavior mdb = new ServiceMetadataBehavior();
                mdb.HttpGetEnabled = true;
                mdb.HttpGetUrl = settings.MetadataServiceUri;
                serviceHost.Description.Behaviors.Add(mdb);
            }

            //enable debugging if requested
            if (settings.EnableDebugging == true)
            {
                // Only an existing ServiceDebugBehavior is changed. If Find returns null, nothing
                // is added and the flag has no effect.
                var behavior = serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();

                if (behavior != null)
                {
                    behavior.IncludeExceptionDetailInFaults = true;
                }
            }

            // Opening comes last, so the endpoints and behaviors added above are part of the
            // description. Open throws on a bad configuration, and the exception reaches the
            // caller.
            if (settings.OpenAfterCreation == true)
                serviceHost.Open();

            return serviceHost;
        }

        #endregion

        #region methos - as TCP Service

        /// <summary>
        /// No metadata URI is set, so the host has no base address. Unless serviceUri starts with
        /// http, no metadata is added. new Uri throws on a malformed serviceUri.
        /// </summary>
        public static ServiceHost GetNewAsTcpService<SERVICE_INTERFACE>(Type serviceType, string serviceUri, string endpointName, bool streamed, bool enableDebugging, bool openAfterCreation)
        {
            ServiceHostCreationSettings settings = new ServiceHostCreationSettings();

            settings.OpenAfterCreation = openAfterCreation;
            settings.Endpoints = new EndpointsCollection();
            settings.Endpoints.AddEndpoint(new Uri(serviceUri), endpointName, BindingFactory.GetTcpBinding(streamed, null ));

            settings.EnableDebugging = enableDebugging;

            return CreateNew<SERVICE_INTERFACE>(serviceType, settings);
        }

        #endregion

        #region methods - as BasicHTTP Service
        /// <summary>
        /// metadataServiceUri is required, because new Uri throws on null. It becomes both the base
        /// address and the HTTP GET metadata address.
        /// </summary>
        public static ServiceHost GetNewAsBasicHttpService<SERVICE_INTERFACE>(Type serviceType, string serviceUri, string endpointName, string metadataServiceUri, bool streamed, bool enableDebugging, bool openAfterCreation)
        {
            ServiceHostCreationSettings settings = new ServiceHostCreationSettings();

            settings.OpenAfterCreation = openAfterCreation;
            settings.Endpoints = new EndpointsCollection();
            settings.Endpoints.AddEndpoint(new Uri(serviceUri), endpointName, BindingFactory.GetBasicHttpBinding(streamed));
            settings.MetadataServiceUri = new Uri(metadataServiceUri);

            settings.EnableDebugging = enableDebugging;

            return CreateNew<SERVICE_INTERFACE>(serviceType, settings);
        }

        #endregion

        #region methods - as WebHTTP Service

        /// <summary>
        /// Attaches WebHttpBehavior through the endpoint's behavior array; there is no streamed
        /// option.
        /// </summary>
        public static ServiceHost GetNewAsWebHttpService<SERVICE_INTERFACE>(Type serviceType, string serviceUri, string endpointName, string metadataServiceUri, bool enableDebugging, bool openAfterCreation)
        {
            ServiceHostCreationSettings settings = new ServiceHostCreationSettings();

            settings.OpenAfterCreation = openAfterCreation;
            settings.Endpoints = new EndpointsCollection();
            
            var behaviors = new List<IEndpointBehavior>();
            behaviors.Add(new WebHttpBehavior());

            settings.Endpoints.AddEndpoint(new Uri(serviceUri), endpointName, BindingFactory.GetWebHttpBinding(), behaviors.ToArray());
            settings.MetadataServiceUri = new Uri(metadataServiceUri);

            settings.EnableDebugging = enableDebugging;

            return CreateNew<SERVICE_INTERFACE>(serviceType, settings);
        }

        #endregion

        #region methods - as WSDual Service

        /// <summary>
        /// Built the same way as the basic HTTP variant, with a dual HTTP binding and no streamed
        /// option.
        /// </summary>
        public static ServiceHost GetNewAsWsDualHttpService<SERVICE_INTERFACE>(Type serviceType, string serviceUri, string endpointName, string metadataServiceUri, bool enableDebugging, bool openAfterCreation)
        {
            ServiceHostCreationSettings settings = new ServiceHostCreationSettings();

            settings.OpenAfterCreation = openAfterCreation;
            settings.Endpoints = new EndpointsCollection();
            settings.Endpoints.AddEndpoint(new Uri(serviceUri), endpointName, BindingFactory.GetWsDualHttpBinding());
            settings.MetadataServiceUri = new Uri(metadataServiceUri);

            settings.EnableDebugging = enableDebugging;

            return CreateNew<SERVICE_INTERFACE>(serviceType, settings);
        }

        #endregion

        #region methos - as Named Pipes Service

        /// <summary>
        /// Like the TCP variant, it has no metadata URI or base address; the streamed flag goes to
        /// GetNamedPipeBinding.
        /// </summary>
        public static ServiceHost GetNewAsNamedPipeService<SERVICE_INTERFACE>(Type serviceType, string serviceUri, string endpointName, bool streamed, bool enableDebugging, bool openAfterCreation)
        {
            ServiceHostCreationSettings settings = new ServiceHostCreationSettings();

            settings.OpenAfterCreation = openAfterCreation;
            settings.Endpoints = new EndpointsCollection();
            settings.Endpoints.AddEndpoint(new Uri(serviceUri), endpointName, BindingFactory.GetNamedPipeBinding(streamed));
           
            settings.EnableDebugging = enableDebugging;

            return CreateNew<SERVICE_INTERFACE>(serviceType, settings);
        }

        #endregion
    }
}
