/*
 * Wraps a single ResultHeaderDTO as the reply to a status update. The ResultCodes constructor
 * builds the header with null as its second argument; the other constructor takes a ready header.
 */
using System.Runtime.Serialization;
using Braranex.SDK.CommonsUtils;


namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class ClientTaskExecutionStatusUpdateResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }


        public ClientTaskExecutionStatusUpdateResultDTO()
		{ 
		}


        public ClientTaskExecutionStatusUpdateResultDTO(ResultCodes resultCode)
        {
            this.Header = new ResultHeaderDTO(resultCode, null);
        }


        public ClientTaskExecutionStatusUpdateResultDTO(ResultHeaderDTO header)
        {
            this.Header = header;
        }
    }
}
