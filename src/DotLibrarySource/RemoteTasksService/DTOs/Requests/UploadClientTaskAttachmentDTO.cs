/*
 * Streamed upload request for a client task attachment. The token, task ID, file name and declared
 * length go in MustUnderstand headers, and the file content is the single body member, as WCF
 * requires when a Stream is streamed. Disposing the request disposes the stream if one was set.
 */
using System;
using System.IO;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [MessageContract]
    public class UploadClientTaskAttachmentDTO : IAuthenticatedRequestDTO, IDisposable

    {
        [MessageHeader(MustUnderstand = true)]
        public string AuthorizationToken { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string TaskID { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string FileName { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long FileLength { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream FileStream { get; set; }

        #region IDisposable Members

        public void Dispose()
        {
            if (FileStream != null)
                FileStream.Dispose();
        }

        #endregion
    }
}
