/*
 * Two descriptions of a module attachment. The message-contract form holds name and size for
 * streamed replies, and the data-contract form holds name and length for listings.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [MessageContract]
    public class StreamedTaskModuleAttachmentInfoDTO
    {
        [MessageHeader(MustUnderstand = true)]
        public string FileName { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long FileSize { get; set; }
    }

    [DataContract]
    public class TaskModuleAttachmentInfoDTO
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public long FileLength { get; set; }

        public TaskModuleAttachmentInfoDTO()
        {
        }

        public TaskModuleAttachmentInfoDTO(string fileName, long fileLength)
        {
            FileName = fileName;
            FileLength = fileLength;
        }

        /// <summary>
        /// Copies Name (without the directory) and Length from the file. Reading Length throws if
        /// the file does not exist, and a null argument throws too.
        /// </summary>
        public TaskModuleAttachmentInfoDTO(FileInfo file)
        {
            FileName = file.Name;
            FileLength = file.Length;
        }
    }
}
