using System;
using Braranex.SDK;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.WCF
{
    /// <summary>
    /// Contains static methods to generate endpoint URI's
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Gets the URI for the internal self-hosted service using net.pipe
        /// </summary>
        /// <param name="selfHostingId">Self-hosting identification parameter</param>
        /// <param name="customHostName">Custom host name / machine URL</param>
        /// <returns>Service URI</returns>
        public static string GetInternalServiceSelfHostingUri(string selfHostingId, string customHostName)
        {
            if (customHostName.IsEmpty())
            {
                customHostName = Environment.MachineName;
            }
            return String.Format("net.pipe://{0}/Aves/{1}/{2}", customHostName, selfHostingId, Constants.ServiceSuffix.V1.UriSuffix.INTERNAL_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the internal self-hosted streaming service using net.pipe
        /// </summary>
        /// <param name="selfHostingId">Self-hosting identification parameter</param>
        /// <param name="customHostName">Custom host name / machine URL</param>
        /// <returns>Service URI</returns>
        public static string GetInternalStreamingServiceSelfHostingUri(string selfHostingId, string customHostName)
        {
            if (customHostName.IsEmpty())
            {
                customHostName = Environment.MachineName;
            }
            return String.Format("net.pipe://{0}/Aves/{1}/{2}", customHostName, selfHostingId, Constants.ServiceSuffix.V1.UriSuffix.INTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the external self-hosted service using HTTP
        /// </summary>
        /// <param name="selfHostingId">Self-hosting identification parameter</param>
        /// <returns>Service URI</returns>
        public static string GetExternalServiceSelfHostingUri(string selfHostingId, string customHostName)
        {
            if (customHostName.IsEmpty())
            {
                customHostName = Environment.MachineName;
            }
            return String.Format("http://{0}:55000/Aves/{1}/{2}", customHostName, selfHostingId, Constants.ServiceSuffix.V1.UriSuffix.EXTERNAL_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the external self-hosted streaming service using HTTP
        /// </summary>
        /// <param name="selfHostingId">Self-hosting identification parameter</param>
        /// <returns>Service URI</returns>
        public static string GetExternalStreamingServiceSelfHostingUri(string selfHostingId, string customHostName)
        {
            if (customHostName.IsEmpty())
            {
                customHostName = Environment.MachineName;
            }
            return String.Format("http://{0}:55000/Aves/{1}/{2}", customHostName, selfHostingId, Constants.ServiceSuffix.V1.UriSuffix.EXTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX);
        }

        #region IIS Uris
        /// <summary>
        /// Gets the URI for the internal service
        /// </summary>
        /// <param name="baseUri">The base URL of the folder where the files are stored</param>
        /// <returns>Service URI</returns>
        public static string GetInternalServiceUri(string baseUri)
        {
            return PathsUtils.CombineUrl(baseUri, Constants.ServiceSuffix.V1.UriSuffix.INTERNAL_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the internal streaming service
        /// </summary>
        /// <param name="baseUri">The base URL of the folder where the files are stored</param>
        /// <returns>Service URI</returns>
        public static string GetInternalStreamingServiceUri(string baseUri)
        {
            return PathsUtils.CombineUrl(baseUri, Constants.ServiceSuffix.V1.UriSuffix.INTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the external service
        /// </summary>
        /// <param name="baseUri">The base URL of the folder where the files are stored</param>
        /// <returns>Service URI</returns>
        public static string GetExternalServiceUri(string baseUri)
        {
            return PathsUtils.CombineUrl(baseUri, Constants.ServiceSuffix.V1.UriSuffix.EXTERNAL_SERVICE_V1_URI_SUFFIX);
        }

        /// <summary>
        /// Gets the URI for the external streaming service
        /// </summary>
        /// <param name="baseUri">The base URL of the folder where the files are stored</param>
        /// <returns>Service URI</returns>
        public static string GetExternalStreamingServiceUri(string baseUri)
        {
            return PathsUtils.CombineUrl(baseUri, Constants.ServiceSuffix.V1.UriSuffix.EXTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX);
        }
        #endregion
    }
}
