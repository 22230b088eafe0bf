/*
 * Bundles the inputs to ServiceHostFactory.CreateNew: the base address, the endpoints, whether to
 * open the host and whether to include exception details.
 */
using System;
using System.ServiceModel;

namespace Braranex.SDK.Net.WCF
{
    public class ServiceHostCreationSettings
    {
        public Uri MetadataServiceUri { get; set; }
        public EndpointsCollection Endpoints { get; set; }
        public bool OpenAfterCreation { get; set; }
        public bool EnableDebugging { get; set; }
    }
}
