/*
 * Streamed reply carrying one task module attachment. The code, message and file description are
 * MustUnderstand headers, and the stream is the sole body member. Constructors with one or two
 * arguments carry no info and no stream, so those replies have nothing to read. Dispose releases
 * the stream only when one was set.
 */
using System;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [MessageContract]
    public class DownloadTaskModuleAttachmentResultDTO : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public ResultCodes ResultCode { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string ResultMessage { get; set; }

        /// <summary>
        /// Its info type carries only the file name and size, matching a request that names the
        /// attachment rather than giving an ID.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public StreamedTaskModuleAttachmentInfoDTO AttachmentInfo { get; set; }

        [MessageBodyMember(Order = 1)]
        public System.IO.Stream AttachmentStream { get; set; }

        public DownloadTaskModuleAttachmentResultDTO()
        {
        }

        public DownloadTaskModuleAttachmentResultDTO(ResultCodes resultCode)
        {
            ResultCode = resultCode;
            ResultMessage = null;
        }

        public DownloadTaskModuleAttachmentResultDTO(ResultCodes resultCode, string resultMessage)
        {
            ResultCode = resultCode;
            ResultMessage = resultMessage;
        }

        public DownloadTaskModuleAttachmentResultDTO(ResultCodes resultCode, string resultMessage, StreamedTaskModuleAttachmentInfoDTO attachmentInfo, System.IO.Stream attachmentStream)
        {
            ResultCode = resultCode;
            ResultMessage = resultMessage;
            AttachmentInfo = attachmentInfo;
            AttachmentStream = attachmentStream;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (AttachmentStream != null)
                AttachmentStream.Dispose();
        }

        #endregion
    }
}
