/*
 * Data-contract print request that names its document by DocumentPath and carries the
 * RequestComesFromAbal and ExecOnTerminalServerClient flags; any member left unset keeps false or
 * null.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests
{
    [DataContract]
    public class PrintDocumentRequestDTO : IRequestDTO
    {
        [DataMember]
        public bool RequestComesFromAbal { get; set; }

        [DataMember]
        public bool ExecOnTerminalServerClient { get; set; }

        /// <summary>
        /// Local Path.
        /// </summary>
        [DataMember]
        public string DocumentPath { get; set; }

        public PrintDocumentRequestDTO()
        {
        }
    }
}
