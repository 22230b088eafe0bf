/*
 * Carries a username and password as data-contract strings. The class stores whatever values it is
 * given and does no encryption or decryption itself.
 */
using System.Runtime.Serialization;
using Braranex.SDK.CommonsUtils;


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
