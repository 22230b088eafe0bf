/*
 * Request for a task module's description, identified by module name and full four-part version
 * and authenticated by a token. The three-argument constructor sets every member; the
 * parameterless one leaves all of them null.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class GetClientTaskModuleDTO : IAuthenticatedRequestDTO
    {    
        [DataMember]
        public string AuthorizationToken { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public TaskModuleVersionDTO ModuleVersion { get; set; }

        public GetClientTaskModuleDTO()
        {
        }

        public GetClientTaskModuleDTO(
            string authorizationToken,
            string moduleName,
            TaskModuleVersionDTO moduleVersion)
        {
            AuthorizationToken = authorizationToken;
            ModuleName = moduleName;
            ModuleVersion = moduleVersion;
        }
    }
}
