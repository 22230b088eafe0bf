/*
 * Request fetching one client task by its ID, authenticated with a token that both constructors
 * let callers set.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class GetClientTaskDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        [DataMember]
        public String TaskID { get; set; }

        public GetClientTaskDTO()
        {
        }

        public GetClientTaskDTO(string authorizationToken, string taskId)
        {
            AuthorizationToken = authorizationToken;
            TaskID = taskId;
        }
    }
}
