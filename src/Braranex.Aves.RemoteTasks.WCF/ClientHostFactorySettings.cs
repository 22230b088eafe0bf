/*
 * Carries what ClientHostFactory needs to build a channel: the service and streaming URIs, the
 * send and receive timeouts copied onto each binding, and the InstanceContext for duplex
 * callbacks. The constructor stores its arguments without checks.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Braranex.Aves.RemoteTasks.WCF
{
    public class ClientHostFactorySettings
    {
        /// <summary>
        /// new TimeSpan(0, 10, 0) is 0 hours, 10 minutes and 0 seconds; it is static readonly
        /// because a TimeSpan cannot be const.
        /// </summary>
        static private readonly TimeSpan DEFAULT_SEND_TIMEOUT = new TimeSpan(0, 10, 0);
        static private readonly TimeSpan DEFAULT_RECEIVE_TIMEOUT = new TimeSpan(0, 10, 0);

        /// <summary>
        /// ClientHostFactory picks the external streaming binding from this URI's scheme, although
        /// it connects to StreamingServiceUri.
        /// </summary>
        private string _ServiceUri;
        public string ServiceUri 
        {
            get { return this._ServiceUri; }
            set { this._ServiceUri = value; }
        }

        private string _StreamingServiceUri;
        public string StreamingServiceUri
        {
            get { return this._StreamingServiceUri; }
            set { this._StreamingServiceUri = value; }
        }

        private TimeSpan _SendTimeout = ClientHostFactorySettings.DEFAULT_SEND_TIMEOUT;
        public TimeSpan SendTimeout
        {
            get { return this._SendTimeout; }
            set { this._SendTimeout = value; }
        }

        private TimeSpan _ReceiveTimeout = ClientHostFactorySettings.DEFAULT_RECEIVE_TIMEOUT;
        public TimeSpan ReceiveTimeout
        {
            get { return this._ReceiveTimeout; }
            set { this._ReceiveTimeout = value; }
        }

        /// <summary>
        /// Read only by the duplex clients; the streaming clients in ClientHostFactory ignore it.
        /// </summary>
        private InstanceContext _Context;
        public InstanceContext Context
        {
            get { return this._Context; }
            set { this._Context = value; }
        }

        public ClientHostFactorySettings(string serviceUri, string streamingServiceUri, InstanceContext context)
        {
            _ServiceUri = serviceUri;
            _StreamingServiceUri = streamingServiceUri;
            _Context = context;
        }
    }
}
