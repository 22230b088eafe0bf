/*
 * Data-contract reply to a server task confirmation that holds only a ResultHeaderDTO.
 */
using System.Runtime.Serialization;
using Braranex.Aves.RemoteTasks.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class ConfirmServerTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        public ConfirmServerTaskResultDTO()
        {
        }

        /// <summary>
        /// The one-argument form leaves ResultMessage null, and the two-argument form below differs
        /// only in storing the message. The parameterless constructor leaves Header null.
        /// </summary>
        public ConfirmServerTaskResultDTO(ResultCodes returnCode)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = null;
        }

        public ConfirmServerTaskResultDTO(ResultCodes returnCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = message;
        }
    }
}
