/*
 * Two small requests. One carries the token to be released and does not implement
 * IAuthenticatedRequestDTO, even though it holds a token. The other asks for client settings and
 * carries only the token.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class ReleaseAuthorizationTokenDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        public ReleaseAuthorizationTokenDTO()
        {
        }

        public ReleaseAuthorizationTokenDTO(string authenticationToken)
        {
            AuthorizationToken = authenticationToken;
        }
    }

    [DataContract]
    public class GetsClientSettingsDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        public GetsClientSettingsDTO()
        {
        }
    }
}
