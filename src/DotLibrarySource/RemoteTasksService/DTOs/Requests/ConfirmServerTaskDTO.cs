/*
 * Request confirming a server task by ID under an authorization token. It can be built empty or
 * from both values at once.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class ConfirmServerTaskDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        [DataMember]
        public string TaskID { get; set; }

        public ConfirmServerTaskDTO()
        {
        }

        public ConfirmServerTaskDTO(string authorizationToken, string taskId)
        {
            AuthorizationToken = authorizationToken;
            TaskID = taskId;
        }
    }
}
