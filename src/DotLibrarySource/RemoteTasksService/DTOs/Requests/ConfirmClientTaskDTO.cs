/*
 * Request confirming a client task by its ID, authenticated with a token. The two-argument
 * constructor fills both members in one step.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class ConfirmClientTaskDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }
        
        [DataMember]
        public String TaskID { get; set; }

        public ConfirmClientTaskDTO()
        {
        }

        public ConfirmClientTaskDTO(string authorizationToken, String taskID)
        {
            AuthorizationToken = authorizationToken;
            TaskID = taskID;
        }
    }
}
