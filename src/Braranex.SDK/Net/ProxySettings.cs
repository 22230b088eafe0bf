/*
 * Holds proxy options as plain settable properties: whether to use the default web proxy, whether
 * to bypass it for local addresses, a proxy address string and network credentials; the
 * constructor only copies its arguments.
 */
using System.Net;

namespace Braranex.SDK.Net
{
    public class ProxySettings
    {
        public ProxySettings() { }

        public ProxySettings(bool useDefaultWebProxy, bool bypassProxyOnLocal, string proxyAddress, NetworkCredential credentials){
            this.BypassProxyOnLocal = bypassProxyOnLocal;
            this.ProxyAddress = proxyAddress;
            this.UseDefaultWebProxy = useDefaultWebProxy;
            this.Credentials = credentials;
        }

        public bool BypassProxyOnLocal { get; set; }
        public string ProxyAddress { get; set; }
        public bool UseDefaultWebProxy { get; set; }
        public NetworkCredential Credentials { get; set; }
    }
}
