/*
 * Message contract requesting one attachment of a task. The token, task ID and attachment ID all
 * travel as SOAP headers marked MustUnderstand, so a receiver that does not recognize any of them
 * must reject the message rather than ignore it.
 */
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [MessageContract]
    public class DownloadClientTaskAttachmentDTO : IAuthenticatedRequestDTO
    {

        [MessageHeader(MustUnderstand = true)]
        public string AuthorizationToken { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string TaskID { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string AttachmentID { get; set; }

        public DownloadClientTaskAttachmentDTO()
        {
        }

        public DownloadClientTaskAttachmentDTO(string authorizationToken, string taskId, string attachmentID)
        {
            AuthorizationToken = authorizationToken;
            TaskID = taskId;
            AttachmentID = attachmentID;
        }
    }
}
