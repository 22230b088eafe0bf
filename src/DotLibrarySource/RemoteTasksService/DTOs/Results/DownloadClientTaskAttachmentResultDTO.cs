/*
 * Streamed reply to an attachment download. The result code, message and attachment description
 * are MustUnderstand headers, and the attachment content is the only body member. The one- and
 * two-argument constructors leave AttachmentInfo and AttachmentStream null, so only the
 * four-argument form yields content. Disposing the reply disposes the stream when present, so
 * whoever disposes the reply also closes the stream.
 */
using System;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [MessageContract]
    public class DownloadClientTaskAttachmentResultDTO : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public ResultCodes ResultCode { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string ResultMessage { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public StreamedTaskAttachmentInfoDTO AttachmentInfo { get; set; }

        [MessageBodyMember(Order = 1)]
        public System.IO.Stream AttachmentStream { get; set; }

        public DownloadClientTaskAttachmentResultDTO()
        {
        }

        public DownloadClientTaskAttachmentResultDTO(ResultCodes resultCode)
        {
            ResultCode = resultCode;
            ResultMessage = null;
        }

        public DownloadClientTaskAttachmentResultDTO(ResultCodes resultCode, string resultMessage)
        {
            ResultCode = resultCode;
            ResultMessage = resultMessage;
        }

        public DownloadClientTaskAttachmentResultDTO(ResultCodes resultCode, string resultMessage, StreamedTaskAttachmentInfoDTO attachmentInfo, System.IO.Stream attachmentStream)
        {
            ResultCode = resultCode;
            ResultMessage = resultMessage;
            AttachmentInfo = attachmentInfo;
            AttachmentStream = attachmentStream;
        }

        #region IDisposable Members

        /// <summary>
        /// The null check covers error replies built without a stream.
        /// </summary>
        public void Dispose()
        {
            if (AttachmentStream != null)
                AttachmentStream.Dispose();
        }

        #endregion
    }
}
