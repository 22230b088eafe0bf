/*
 * Builds WCF client channels for a given contract over basic HTTP, web HTTP or TCP. Each method
 * checks the address and the binding and applies any proxy settings to the caller's binding
 * object. It then strips trailing whitespace and slashes from the address, builds a ChannelFactory
 * and returns the channel it creates. When credentials are given, they go into the factory's
 * user-name client credentials before the channel is created.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Braranex.SDK.Net.WCF
{
    public static class ClientProxyFactory
    {
        #region ctors - methods

        public static SERVICE_CONTRACT CreateNewBasicHttpClient<SERVICE_CONTRACT>(string serviceUri, BasicHttpBinding binding, ProxySettings proxy)
        {
            // If IsEmpty reports the address as empty, the method throws ArgumentNullException.
            // This check runs before the address is trimmed.
            if (serviceUri.IsEmpty())
                throw new ArgumentNullException("The serviceUri 'settings' cannot be null or empty");

            if (binding == null)
                throw new ArgumentNullException("The binding 'settings' cannot be null");

            // The proxy values are written onto the binding object that was passed in, so a
            // binding reused for later calls keeps them. ProxyAddress is overwritten only when a
            // non-empty address is given, and new Uri throws on a malformed address.
            if (proxy != null)
            {
                binding.BypassProxyOnLocal = proxy.BypassProxyOnLocal;
                if (!proxy.ProxyAddress.IsEmpty())
                    binding.ProxyAddress = new Uri(proxy.ProxyAddress);
                binding.UseDefaultWebProxy = proxy.UseDefaultWebProxy;
            }

            serviceUri = serviceUri.TrimEnd().TrimEnd('/');

            ChannelFactory<SERVICE_CONTRACT> factory = new ChannelFactory<SERVICE_CONTRACT>(binding, new EndpointAddress(serviceUri));

            // Credentials must be set before CreateChannel, because creating a channel opens the
            // factory and makes its credentials read-only.
            if (proxy != null && proxy.Credentials != null)
            {
                factory.Credentials.UserName.UserName = proxy.Credentials.UserName;
                factory.Credentials.UserName.Password = proxy.Credentials.Password;
            }

            return factory.CreateChannel();
        }

        public static SERVICE_CONTRACT CreateNewWebHttpClient<SERVICE_CONTRACT>(string serviceUri, WebHttpBinding binding, ProxySettings proxy)
        {
            if (serviceUri.IsEmpty())
                throw new ArgumentNullException("The serviceUri 'settings' cannot be null or empty");

            if (binding == null)
                throw new ArgumentNullException("The binding 'settings' cannot be null");

            if (proxy != null)
            {
                binding.BypassProxyOnLocal = proxy.BypassProxyOnLocal;
                if (!proxy.ProxyAddress.IsEmpty())
                    binding.ProxyAddress = new Uri(proxy.ProxyAddress);
                binding.UseDefaultWebProxy = proxy.UseDefaultWebProxy;
            }

            serviceUri = serviceUri.TrimEnd().TrimEnd('/');

            ChannelFactory<SERVICE_CONTRACT> factory = new ChannelFactory<SERVICE_CONTRACT>(binding, new EndpointAddress(serviceUri));
            // On the client, a WebHttpBinding endpoint needs WebHttpBehavior so that calls go out
            // as plain HTTP requests and not as SOAP messages.
            factory.Endpoint.Behaviors.Add(new System.ServiceModel.Description.WebHttpBehavior());

            if (proxy != null && proxy.Credentials != null)
            {
                factory.Credentials.UserName.UserName = proxy.Credentials.UserName;
                factory.Credentials.UserName.Password = proxy.Credentials.Password;
            }

            return factory.CreateChannel();
        }


        /// <summary>
        /// Takes no proxy settings. When a NetworkCredential is given, it supplies the user name
        /// and password.
        /// </summary>
        public static SERVICE_CONTRACT CreateNewTcpClient<SERVICE_CONTRACT>(string serviceUri, NetTcpBinding binding, System.Net.NetworkCredential credentials)
        {
            if (serviceUri.IsEmpty())
                throw new ArgumentNullException("The serviceUri 'settings' cannot be null or empty");

            if (binding == null)
                throw new ArgumentNullException("The binding 'settings' cannot be null");

            serviceUri = serviceUri.TrimEnd().TrimEnd('/');

            ChannelFactory<SERVICE_CONTRACT> factory = new ChannelFactory<SERVICE_CONTRACT>(binding, new EndpointAddress(serviceUri));

            if (credentials != null)
            {
                factory.Credentials.UserName.UserName = credentials.UserName;
                factory.Credentials.UserName.Password = credentials.Password;
            }

            return factory.CreateChannel();
        }

        #endregion
    }
}
