/*
 * Carries who is calling and from what, as WCF data-contract members: user, machine, application
 * name and version, and two customer identifiers. Each is a plain string with no validation.
 */
using System.Runtime.Serialization;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [DataContract]
	public class AuthenticationContextDTO
    {
        [DataMember]
        public string FullUserName { get; set; }

        [DataMember]
        public string FullMachineName { get; set; }

        [DataMember]
        public string ApplicationName { get; set; }
        
        [DataMember]
        public string ApplicationVersion { get; set; }
        
        [DataMember]
        public string PrimaryCustomerIdentifier { get; set; }
       
        [DataMember]
        public string SecondaryCustomerIdentifier { get; set; }
                

		public AuthenticationContextDTO()
		{ 
		}

		/// <summary>
		/// Parameter names differ from the properties they fill: sourceApplication goes to
		/// ApplicationName, sourceApplicationVersion to ApplicationVersion, customerMainIdentifier
		/// to PrimaryCustomerIdentifier and customerSecondaryIdentifier to
		/// SecondaryCustomerIdentifier.
		/// </summary>
		public AuthenticationContextDTO(
            string fullUserName,
            string fullMachineName,
            string sourceApplication,
            string sourceApplicationVersion,
            string customerMainIdentifier,
            string customerSecondaryIdentifier)
		{
			this.FullUserName = fullUserName;
			this.FullMachineName = fullMachineName;
			this.ApplicationName = sourceApplication;
			this.ApplicationVersion = sourceApplicationVersion;
			this.PrimaryCustomerIdentifier = customerMainIdentifier;
			this.SecondaryCustomerIdentifier = customerSecondaryIdentifier;
		}
    }
}
