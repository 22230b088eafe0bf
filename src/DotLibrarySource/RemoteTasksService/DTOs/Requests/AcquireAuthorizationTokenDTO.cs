/*
 * Request for an authorization token, pairing authentication data with the context it is presented
 * in. Unlike the authenticated requests, it carries no token itself and does not implement
 * IAuthenticatedRequestDTO.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class AcquireAuthorizationTokenDTO
    {
        [DataMember]
        public AuthenticationDataDTO AuthenticationData { get; set; }
        
        [DataMember]
        public AuthenticationContextDTO Context { get; set; }

        public AcquireAuthorizationTokenDTO()
        {
        }

        public AcquireAuthorizationTokenDTO(AuthenticationDataDTO authenticationData, AuthenticationContextDTO context)
        {
            AuthenticationData = authenticationData;
            Context = context;
        }
    }
}
