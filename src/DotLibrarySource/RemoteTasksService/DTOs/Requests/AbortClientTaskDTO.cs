/*
 * Request naming the task to abort by its ID, with the authorization token that
 * IAuthenticatedRequestDTO requires. The second constructor sets both members in one step.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class AbortClientTaskDTO :  IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        [DataMember]
        public string TaskID { get; set; }

        public AbortClientTaskDTO()
        {
        }

        public AbortClientTaskDTO(string authorizationToken, string taskID)
        {
            AuthorizationToken = authorizationToken;
            TaskID = taskID;
        }
    }
}
