/*
 * Holds the version 1 endpoint name prefix, the net.pipe address prefix and an empty address
 * suffix for the legacy tools service.
 */
namespace Braranex.Aves.RemoteTasks.LegacyTools
{
    public static class Constants
    {
        #region V1

        public const string LEGACY_TOOLS_SERVICE_V1_ENDPOINT_PREFIX = "LegacyTools_V1_";
        public const string LEGACY_TOOLS_SERVICE_V1_URI_PREFIX = "net.pipe://localhost/Aves/LegacyTools/v1/";
        public const string LEGACY_TOOLS_SERVICE_V1_URI_SUFFIX = "";
        
        #endregion
    }
}
