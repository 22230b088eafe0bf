/*
 * Software update settings for XmlSerializer: update source URI, check interval, credentials and
 * update modality. The field initializers supply the defaults whenever an element is missing.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Braranex.Aves.RemoteTasks.SharedSettings
{
    public class SoftwareUpdatesSettingsInfo
    {
        /// <summary>
        /// The XML holds the XmlEnum names AUTOMATIC, ASK_BEFORE and NEVER_CHECK, not the numbers
        /// 10, 20 and 30. Renaming a member leaves existing files readable, but changing an XmlEnum
        /// text makes them fail to load, and any other text makes deserialization throw.
        /// </summary>
        public enum UpdateModalities
        {
            [XmlEnum("AUTOMATIC")]
            InstallUpdatesAutomatically = 10,

            [XmlEnum("ASK_BEFORE")]
            AskBeforeInstall = 20,

            [XmlEnum("NEVER_CHECK")]
            NeverCheckForUpdates = 30
        }

        private string _softwareUpdatesUri = "http://updates.softwarehouse.example/public/Aves/ART/Client";
        [XmlElement("SoftwareUpdatesUri", IsNullable = false)]
        public string SoftwareUpdatesUri
        {
            get { return _softwareUpdatesUri; }
            set { _softwareUpdatesUri = value; }
        }

        /// <summary>
        /// The setter stores any value, zero and negatives included, with no range check, unlike
        /// LogsSettingsInfo.LogsDuration.
        /// </summary>
        private int _checkInterval = 30;
        [XmlElement("CheckInterval", IsNullable = false)]
        public int CheckInterval
        {
            get { return _checkInterval; }
            set { _checkInterval = value; }
        }

        private bool _useDefaultCredentials = true;
        [XmlElement("UseDefaultCredentials", IsNullable = false)]
        public bool UseDefaultCredentials
        {
            get { return _useDefaultCredentials; }
            set { _useDefaultCredentials = value; }
        }

        [XmlElement("EncryptedUserDomainName", IsNullable = false)]
        public string EncryptedUserDomainName { get; set; }

        [XmlElement("EncryptedUsername", IsNullable = false)]
        public string EncryptedUsername { get; set; }

        [XmlElement("EncryptedPassword", IsNullable = false)]
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Defaults to InstallUpdatesAutomatically, written as AUTOMATIC.
        /// </summary>
        private UpdateModalities _updateModality = UpdateModalities.InstallUpdatesAutomatically;
        [XmlElement("UpdateModality", IsNullable = false)]
        public UpdateModalities UpdateModality
        {
            get { return _updateModality; }
            set { _updateModality = value; }
        }
    }
}
