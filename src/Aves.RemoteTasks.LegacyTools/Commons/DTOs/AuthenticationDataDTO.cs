using System.Runtime.Serialization;
using Braranex.SDK.Extensions;
using Braranex.SDK.CommonsUtils;
using Braranex.SDK.Encrypting;


namespace Braranex.Aves.RemoteTasks.DTOs
{
    [DataContract]
    public class AuthenticationDataDTO
    {
        [DataMember]
        public string EncryptedUsername { get; set; }

        [DataMember]
        public string EncryptedPassword { get; set; }
        
        
        public AuthenticationDataDTO()
		{ 
		}

        public AuthenticationDataDTO(string encryptedUsername, string encryptedPassword)
		{
            this.EncryptedUsername = encryptedUsername;
            this.EncryptedPassword = encryptedPassword;
		}
    }
}
