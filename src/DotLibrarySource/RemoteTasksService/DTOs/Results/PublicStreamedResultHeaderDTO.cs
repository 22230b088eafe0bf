/*
 * Message contract holding only a result code and message as MustUnderstand headers, giving a
 * streamed operation a reply with no body members. Unlike ResultHeaderDTO, it is a message
 * contract, not a data contract.
 */
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [MessageContract]
    public class PublicStreamedResultHeaderDTO
    {
        [MessageHeader(MustUnderstand = true)]
        public ResultCodes ResultCode { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string ResultMessage { get; set; }

        public PublicStreamedResultHeaderDTO()
        {
        }

        public PublicStreamedResultHeaderDTO(ResultCodes resultCode, string resultMessage)
        {
            ResultCode = resultCode;
            ResultMessage = resultMessage;
        }
    }
}
