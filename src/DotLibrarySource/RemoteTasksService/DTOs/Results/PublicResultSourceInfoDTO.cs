/*
 * Describes where a result came from: the user, machine, and application name and version as
 * strings, plus primary and secondary customer identifiers. Only the parameterless constructor
 * exists, so all members start null.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class PublicResultSourceInfoDTO
    {

        [DataMember]
        public string FullUserName { get;set;}

        [DataMember]
        public string FullMachineName { get; set; }

        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string ApplicationVersion { get; set; }

        [DataMember]
        public string PrimaryCustomerIdentifier { get; set; }

        [DataMember]
        public string SecondaryCustomerIdentifier { get; set; }

        public PublicResultSourceInfoDTO()
        {
        }
    }
}
