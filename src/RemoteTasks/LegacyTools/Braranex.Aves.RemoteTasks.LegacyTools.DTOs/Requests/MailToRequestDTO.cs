/*
 * Describes a mail to compose, as a data contract. The To, CC and BCC recipients are separate
 * string lists, each null until set. BodyIsHtml tells whether Body holds HTML or plain text, and
 * the two flags match the other request DTOs.
 */
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests
{
	[DataContract]
    public class MailToRequestDTO : IRequestDTO
    {
        [DataMember]
		public bool ExecOnTerminalServerClient { get; set; }

		[DataMember]
		public bool RequestComesFromAbal { get; set; }

        [DataMember]
        public List<string> RecipientsAddresses { get; set; }

        [DataMember]
        public List<string> CCRecipientsAddresses { get; set; }

        [DataMember]
        public List<string> BCCRecipientsAddresses { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public bool BodyIsHtml { get; set; }
    }
}
