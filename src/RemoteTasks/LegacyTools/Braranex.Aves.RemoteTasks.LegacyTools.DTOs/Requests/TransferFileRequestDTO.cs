/*
 * Data-contract file transfer request whose only serialized member is the RequestComesFromAbal
 * flag.
 */
using System.Runtime.Serialization;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests
{
    [DataContract]
    public class TransferFileRequestDTO : IRequestDTO
    {
        [DataMember]
        public bool RequestComesFromAbal { get; set; }

        public TransferFileRequestDTO()
        {
        }
    }
}
