/*
 * Data contract for a navigate request: one target path plus the same Abal-origin and
 * terminal-client flags as the other request DTOs.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;

namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests
{
	[DataContract]
	public class NavigateToRequestDTO : IRequestDTO
	{
		[DataMember]
		public bool RequestComesFromAbal { get; set; }

		[DataMember]
		public bool ExecOnTerminalServerClient { get; set; }

		[DataMember]
		public string PathToNavigate { get; set; }
	}
}
