/*
 * Creates duplex named-pipe clients for the legacy tools service of an Aves process and keeps the
 * factory behind each returned client so Dispose can abort them together. CreateLegacyToolsClient
 * derives the address from the process's connection ID. CreateDuplexHostClient opens the channel
 * and returns its factory through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using Braranex.SDK.Net.WCF;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1
{
    public class ClientHostFactoryService : IDisposable
    {
        private List<ChannelFactory<ILegacyToolsService>> channelFactories =
            new List<ChannelFactory<ILegacyToolsService>>();

        public ILegacyToolsService CreateLegacyToolsClient(InstanceContext context, LegacyToolParentProcessInfo parentProcessInfo)
        {
            // The two argument checks sit outside the try, so they throw to the caller, while any
            // failure while building the channel becomes a null return.
            if (parentProcessInfo == null)
            {
                throw new ArgumentException("The parameter 'parentProcessInfo' cannot be null");
            }

            if (parentProcessInfo.ProcessIsAvailable == false)
            {
                throw new ArgumentException("The specified process must be available");
            }

            try
            {
                // The endpoint name and the URI embed the same AavesConnectionID, so hosts with
                // different connection IDs, such as ABAL_4120 and NET_4120, get different
                // addresses.
                string endpointConfigurationName = Constants.LEGACY_TOOLS_SERVICE_V1_ENDPOINT_PREFIX + parentProcessInfo.AavesConnectionID;
                Binding binding = BindingFactory.GetNamedPipeBinding(false);

                string uri = PathsUtils.CombineUrl(Constants.LEGACY_TOOLS_SERVICE_V1_URI_PREFIX, parentProcessInfo.AavesConnectionID, Constants.LEGACY_TOOLS_SERVICE_V1_URI_SUFFIX);

                DuplexChannelFactory<ILegacyToolsService> channelFactory = null;
                ILegacyToolsService client = CreateDuplexHostClient<ILegacyToolsService>(uri, endpointConfigurationName, binding, context, out channelFactory);
                // Add the current channelFactory to the list of managed ChannelFactories
                this.channelFactories.Add(channelFactory);
                return client;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static T CreateDuplexHostClient<T>(string serviceUri, string endPointName, Binding binding, InstanceContext ctx,
                                                   out DuplexChannelFactory<T> channelFactory)
        {
            // Trailing whitespace goes before trailing slashes. So base/ followed by a space
            // becomes base, and the final address is base/ plus the endpoint name, with no double
            // slash.
            serviceUri = serviceUri.TrimEnd().TrimEnd('/');

            DuplexChannelFactory<T> channelFactory_ =
                new DuplexChannelFactory<T>(ctx, binding,
                                            new EndpointAddress(serviceUri + "/" + endPointName));

            T client =
                channelFactory_.CreateChannel();

            channelFactory = channelFactory_;

            return client;
        }

        public void Dispose()
        {
            try
            {
                foreach (ChannelFactory<ILegacyToolsService> currentChannelFactory in this.channelFactories)
                {
                    if (currentChannelFactory != null)
                    {
                        // Abort moves each factory straight to the closed state without a graceful
                        // close, and any exception is swallowed.
                        currentChannelFactory.Abort();
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
