/*
 * Two request contracts for starting a task, one for server tasks and one for client tasks. Each
 * is authenticated by a token and names a module, its major.minor version, an operation, and the
 * parameters and configuration as strings. Neither has a constructor with arguments, so callers
 * fill the properties directly.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Requests
{
    [DataContract]
    public class BeginServerTaskDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        /// <summary>
        /// Present only on the server variant; the client variant has no counterpart.
        /// </summary>
        [DataMember]
        public String SourceAppOperationID { get; set; }

        [DataMember]
        public String ModuleName { get; set; }
        
        [DataMember]
        public TaskModuleCompactVersionDTO ModuleVersion{ get; set; }
        
        [DataMember]
        public String OperationName { get; set; }
        
        /// <summary>
        /// Parameters and configuration travel as opaque strings; this contract does not interpret
        /// their contents.
        /// </summary>
        [DataMember]
        public String ParametersSerialized { get; set; }

        [DataMember]
        public String ConfigurationSerialized { get; set; }

        public BeginServerTaskDTO()
        {
        }
    }

    [DataContract]
    public class BeginClientTaskDTO : IAuthenticatedRequestDTO
    {
        [DataMember]
        public string AuthorizationToken { get; set; }

        [DataMember]
        public String ModuleName { get; set; }

        [DataMember]
        public TaskModuleCompactVersionDTO ModuleVersion { get; set; }

        [DataMember]
        public String OperationName { get; set; }

        [DataMember]
        public String ConfigurationSerialized { get; set; }

        [DataMember]
        public String ParametersSerialized { get; set; }

        public BeginClientTaskDTO()
        {
        }
    }
}
