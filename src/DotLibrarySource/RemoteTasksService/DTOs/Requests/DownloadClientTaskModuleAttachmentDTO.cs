/*
 * Message contract requesting a named attachment of one specific task module version. Every member
 * is a MustUnderstand header and there are no body members, so a receiver unaware of any header
 * must fault the message. The four-argument constructor sets all headers at once.
 */
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [MessageContract]
    public class DownloadClientTaskModuleAttachmentDTO : IAuthenticatedRequestDTO
    {
        [MessageHeader(MustUnderstand = true)]
        public string AuthorizationToken { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string ModuleName { get; set; }

        /// <summary>
        /// Uses the full four-part TaskModuleVersionDTO, unlike the two-part version in the
        /// begin-task requests.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public TaskModuleVersionDTO ModuleVersion { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string AttachmentName { get; set; }

        public DownloadClientTaskModuleAttachmentDTO()
        {
        }

        public DownloadClientTaskModuleAttachmentDTO(
            string authorizationToken,
            string moduleName,
            TaskModuleVersionDTO moduleVersion,
            string attachmentName)
        {
            AuthorizationToken = authorizationToken;
            ModuleName = moduleName;
            ModuleVersion = moduleVersion;
            AttachmentName = attachmentName;

        }
    }
}
