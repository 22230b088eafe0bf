/*
 * Message-contract reply to a server attachment upload, built like the client version: a single
 * ResultHeaderDTO carried as a SOAP header.
 */
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [MessageContract]
    public class UploadServerTaskAttachmentResultDTO
    {
        /// <summary>
        /// Marked MustUnderstand, so an endpoint that does not recognize the header must fault;
        /// Header stays null after the parameterless constructor.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public ResultHeaderDTO Header { get; set; }

        public UploadServerTaskAttachmentResultDTO()
        {
        }

        public UploadServerTaskAttachmentResultDTO(ResultCodes returnCode)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = null;
        }

        public UploadServerTaskAttachmentResultDTO(ResultCodes returnCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = message;
        }
    }
}
