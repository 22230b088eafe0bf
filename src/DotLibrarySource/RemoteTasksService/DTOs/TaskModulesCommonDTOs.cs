/*
 * Version and fax-address data contracts. The two version types round-trip with System.Version:
 * the compact one keeps only major and minor, the full one keeps all four parts, and each prints
 * its parts joined by dots. The fax address holds a name, a prefix and a number as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [DataContract]
    public class TaskModuleCompactVersionDTO
    {
        [DataMember]
        public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        /// <summary>
        /// new Version(major, minor) throws ArgumentOutOfRangeException if either part is negative.
        /// </summary>
        public Version ToSystemVersion()
        {
            return new Version(Major, Minor);
        }

        public TaskModuleCompactVersionDTO()
        {
        }

        public TaskModuleCompactVersionDTO(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public TaskModuleCompactVersionDTO(Version value)
        {
            Major = value.Major;
            Minor = value.Minor;
        }

        public override string ToString()
        {
            return String.Format("{0}.{1}", Major.ToString(), Minor.ToString());
        }
    }

    [DataContract]
    public class TaskModuleVersionDTO
    {
        [DataMember]
        public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        [DataMember]
        public int Build { get; set; }

        [DataMember]
        public int Revision { get; set; }

        public Version ToSystemVersion()
        {
            // All four parts must be non-negative, or the Version constructor throws.
            return new Version(Major, Minor, Build, Revision);
        }

        public TaskModuleVersionDTO()
        {
        }

        public TaskModuleVersionDTO(int major, int minor, int build, int revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        /// <summary>
        /// A Version built from two or three parts reports -1 for the missing ones. For example,
        /// new Version(1, 2) gives Build = -1 and Revision = -1, which ToSystemVersion then
        /// rejects.
        /// </summary>
        public TaskModuleVersionDTO(Version value)
        {
            Major = value.Major;
            Minor = value.Minor;
            Build = value.Build;
            Revision = value.Revision;
        }

        
        
        public override string ToString()
        {
            return String.Format("{0}.{1}.{2}.{3}", 
                Major.ToString(), 
                Minor.ToString(),
                Build.ToString(),
                Revision.ToString());
        }
    }

    [DataContract]
    public class FaxAddressDTO
    {
        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String FaxNumberPrefix { get; set; }

        [DataMember]
        public String FaxNumber { get; set; }

        public FaxAddressDTO()
        {
        }

        public FaxAddressDTO(String name, String faxNumberPrefix, String faxNumber)
        {
            Name = name;
            FaxNumberPrefix = faxNumberPrefix;
            FaxNumber = faxNumber;
        }

        /// <summary>
        /// Name is left null in this form.
        /// </summary>
        public FaxAddressDTO(String faxNumberPrefix, String faxNumber)
        {
            FaxNumberPrefix = faxNumberPrefix;
            FaxNumber = faxNumber;
        }

    }
}
