/*
 * Data contract pairing a mail display name with an address. Each member is serialized on its own
 * and may be left null.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [DataContract]
    public class MailAddressDTO
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Address { get; set; }

        public MailAddressDTO()
        {
        }
    }
}
