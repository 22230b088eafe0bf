/*
 * Holds the address suffixes and endpoint names for four version 1 services: internal, internal
 * streamed, external and external streamed. Each endpoint name matches its address suffix with the
 * slash before "v1" replaced by an underscore.
 */
namespace Braranex.Aves.RemoteTasks.WCF
{
    public static class Constants
    {
        public static class ServiceSuffix
        {
            public static class V1
            {
                /// <summary>
                /// Address parts that are appended to a base address, so each holds a path
                /// separator.
                /// </summary>
                public static class UriSuffix
                {
                    public const string INTERNAL_SERVICE_V1_URI_SUFFIX = "art.internal/v1";
                    public const string INTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX = "art.internal_streamed/v1";
                    public const string EXTERNAL_SERVICE_V1_URI_SUFFIX = "art.external/v1";
                    public const string EXTERNAL_STREAMED_SERVICE_V1_URI_SUFFIX = "art.external_streamed/v1";
                }

                /// <summary>
                /// Endpoint names, which contain no slash.
                /// </summary>
                public static class Endpoint
                {
                    public const string INTERNAL_SERVICE_ENDPOINT = "art.internal_v1";
                    public const string INTERNAL_STREAMED_SERVICE_ENDPOINT = "art.internal_streamed_v1";
                    public const string EXTERNAL_SERVICE_ENDPOINT = "art.external_v1";
                    public const string EXTERNAL_STREAMED_SERVICE_ENDPOINT = "art.external_streamed_v1";
                }
            }
        }
    }
}
