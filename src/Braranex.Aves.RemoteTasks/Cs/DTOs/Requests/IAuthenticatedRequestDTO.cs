/*
 * Requires a request object to carry a settable authorization token string.
 */
using System.Xml.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    public interface IAuthenticatedRequestDTO
    {
        string AuthorizationToken { get; set; }
    }
}
