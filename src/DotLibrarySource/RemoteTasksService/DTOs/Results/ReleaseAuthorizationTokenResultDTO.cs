/*
 * A reply to a token release and a reply to a client-settings request. The release reply builds
 * its header in every constructor. The settings reply carries only one serialized settings string
 * and no header.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class ReleaseAuthorizationTokenResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        public ReleaseAuthorizationTokenResultDTO()
        {
            Header = new ResultHeaderDTO();
        }

        public ReleaseAuthorizationTokenResultDTO(string releasedToken)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = ResultCodes.OK;
            Header.ResultMessage = string.Empty;
        }

        /// <summary>
        /// The failure form stores the given code and message unchanged.
        /// </summary>
        public ReleaseAuthorizationTokenResultDTO(ResultCodes resultCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
        }
    }

    [DataContract]
    public class GetsClientSettingsResultDTO
    {
        [DataMember]
        public string SerializedUpdatesSettings { get; set; }

        public GetsClientSettingsResultDTO()
        {
        }
    }
}
