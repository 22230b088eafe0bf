/*
 * Message-contract reply to a client attachment upload whose only content is a ResultHeaderDTO
 * sent as a SOAP header.
 */
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [MessageContract]
    public class UploadClientTaskAttachmentResultDTO
    {
        /// <summary>
        /// Because of MustUnderstand, the receiving side must fault unless it recognizes this
        /// header; Header stays null after the parameterless constructor.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public ResultHeaderDTO Header { get; set; }

        public UploadClientTaskAttachmentResultDTO()
        {
        }

        public UploadClientTaskAttachmentResultDTO(ResultCodes returnCode)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = null;
        }

        public UploadClientTaskAttachmentResultDTO(ResultCodes returnCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = returnCode;
            Header.ResultMessage = message;
        }
    }
}
