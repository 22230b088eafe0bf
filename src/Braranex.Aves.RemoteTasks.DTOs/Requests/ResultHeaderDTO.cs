/*
 * Data-contract header that pairs a ResultCodes value with an optional message; the result DTOs
 * here embed it, and the parameterless constructor leaves both at their defaults.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class ResultHeaderDTO
    {
        [DataMember]
        public ResultCodes ResultCode { get; set; }

        [DataMember]
        public string ResultMessage { get; set; }

        public ResultHeaderDTO()
        {
        }

        public ResultHeaderDTO(ResultCodes resultCode, string resultMessage)
        {
            this.ResultCode = resultCode;
            this.ResultMessage = resultMessage;
        }
    }
}
