/*
 * Message contract describing a streamed task attachment by ID, file name and size, each a
 * MustUnderstand header sent ahead of the stream body.
 */
using System.Security.Cryptography;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [MessageContract]
    public class StreamedTaskAttachmentInfoDTO
    {
        [MessageHeader(MustUnderstand=true)]
        public string ID { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string FileName { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long FileSize { get; set; }
    }
}
