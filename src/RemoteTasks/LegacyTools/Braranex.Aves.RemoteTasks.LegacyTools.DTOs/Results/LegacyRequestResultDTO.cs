/*
 * Data contract with no members, so it serializes as an empty element.
 */
using System.Runtime.Serialization;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Results
{
    [DataContract]
    public class LegacyRequestResultDTO
    {
        public LegacyRequestResultDTO()
        {
        }
    }
}
