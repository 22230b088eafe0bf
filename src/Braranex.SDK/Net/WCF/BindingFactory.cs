/*
 * Builds preconfigured WCF bindings for basic HTTP, web HTTP, WS, dual HTTP, TCP and named-pipe
 * transports, each a fresh instance the caller can adjust further. The methods share one base
 * profile: ten-minute receive and send timeouts, a one-minute open timeout, size limits raised to
 * Int32.MaxValue where the binding exposes them, and StrongWildcard host name matching. They
 * differ in security and transfer mode. Parameterless overloads chain to the richer ones with
 * streaming off, and the TCP variant turns all security off unless a NetTcpSecurity is supplied.
 */
using System;
using System.ServiceModel;

namespace Braranex.SDK.Net.WCF
{
    public static class BindingFactory
    {
        public static WebHttpBinding GetWebHttpBinding()
        {
            WebHttpBinding someBinding = new WebHttpBinding();
            someBinding.AllowCookies = false;
            // TimeSpan(0, 10, 0) is hours, minutes and seconds, so ten minutes; the open timeout
            // below is one minute.
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);
            // Int32.MaxValue replaces the small WCF defaults, such as 65536 bytes for a received
            // message, so large payloads are not rejected for size.
            someBinding.MaxBufferSize = Int32.MaxValue;
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            // StrongWildcard makes endpoint matching ignore the host name part of the address.
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;

            return someBinding;
        }

        /// <summary>
        /// 
        /// </summary>
        public static BasicHttpBinding GetBasicHttpBinding()
        {
            // Delegates with streamed false, which keeps the default buffered transfer and text
            // encoding.
            return GetBasicHttpBinding(false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static BasicHttpBinding GetBasicHttpBinding(bool streamed)
        {
            BasicHttpBinding someBinding = new BasicHttpBinding();
            someBinding.AllowCookies = false;
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);
            someBinding.MaxBufferSize = Int32.MaxValue;
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;

            // Streaming is paired with MTOM encoding so large binary content travels as raw
            // attachments rather than base64 text; when false, transfer mode and encoding keep
            // their defaults.
            if (streamed) {
                someBinding.TransferMode = TransferMode.Streamed;
                someBinding.MessageEncoding = WSMessageEncoding.Mtom;
            }

            return someBinding;
        }

        /// <summary>
        /// 
        /// </summary>
        public static WSHttpBinding GetWsHttpBinding()
        {
            WSHttpBinding someBinding = new WSHttpBinding();
            someBinding.AllowCookies = false;
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // Only the message-level client credential type is cleared here; the security mode is
            // left as the binding sets it, unlike the dual binding below.
            someBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;

            return someBinding;
        }

        /// <summary>
        /// 
        /// </summary>
        public static WSDualHttpBinding GetWsDualHttpBinding()
        {
            WSDualHttpBinding someBinding = new WSDualHttpBinding();
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // The duplex binding has security switched off entirely, both the mode and the message
            // credentials.
            someBinding.Security.Mode = WSDualHttpSecurityMode.None;
            someBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;

            return someBinding;
        }

        /// <summary>
        /// 
        /// </summary>
        public static NetTcpBinding GetTcpBinding()
        {
            // Both short overloads end in the three-argument version; a null security argument
            // selects the no-security profile.
            return GetTcpBinding(false, null);
        }

        /// <summary>
        /// 
        /// </summary>
        public static NetTcpBinding GetTcpBinding(bool streamed)
        {
            return GetTcpBinding(streamed, null);
        }

        /// <summary>
        /// 
        /// </summary>
        public static NetTcpBinding GetTcpBinding(bool streamed, NetTcpSecurity customSecurity)
        {
            NetTcpBinding someBinding = new NetTcpBinding();
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            someBinding.MaxBufferSize = Int32.MaxValue;
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);

            // With no custom security, message and transport credentials and transport protection
            // are all set to None along with the mode; a supplied NetTcpSecurity replaces the
            // whole security object as given.
            if (customSecurity == null)
            {
                someBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;
                someBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;
                someBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
                someBinding.Security.Mode = SecurityMode.None;
            }
            else
                someBinding.Security = customSecurity;
            
            // Transfer mode is set in both branches, so the result does not rest on the binding
            // default.
            if(streamed)
                someBinding.TransferMode = TransferMode.Streamed;
            else
                someBinding.TransferMode = TransferMode.Buffered;


            return someBinding;
        }

        /// <summary>
        /// 
        /// </summary>
        public static NetNamedPipeBinding GetNamedPipeBinding(bool streamed)
        {
            NetNamedPipeBinding someBinding = new NetNamedPipeBinding();
            someBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            someBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            someBinding.SendTimeout = new TimeSpan(0, 10, 0);
            someBinding.MaxBufferSize = Int32.MaxValue;
            someBinding.MaxBufferPoolSize = Int32.MaxValue;
            someBinding.MaxReceivedMessageSize = Int32.MaxValue;
            someBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;

            // Only streaming is applied; otherwise the named-pipe binding keeps its default
            // buffered mode, and its security is not touched.
            if (streamed)
                someBinding.TransferMode = TransferMode.Streamed;

            return someBinding;
        }
    }
}
