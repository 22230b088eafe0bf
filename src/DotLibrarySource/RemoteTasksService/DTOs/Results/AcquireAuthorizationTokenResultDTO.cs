/*
 * Reply to a token request, carrying a result header and the issued token. Every constructor
 * creates the header, so Header is never null right after construction.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class AcquireAuthorizationTokenResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        [DataMember]
        public string ReleasedToken { get; set; }
        
        public AcquireAuthorizationTokenResultDTO()
        {
            Header = new ResultHeaderDTO();
        }

        /// <summary>
        /// Success path: code OK, an empty message, and the issued token.
        /// </summary>
        public AcquireAuthorizationTokenResultDTO(string releasedToken)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = ResultCodes.OK;
            Header.ResultMessage = string.Empty;
            ReleasedToken = releasedToken;
        }

        /// <summary>
        /// Failure path: the token is forced to null, so callers see no token beside an error code.
        /// </summary>
        public AcquireAuthorizationTokenResultDTO(ResultCodes resultCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
            ReleasedToken = null;
        }
    }
}
