/*
 * Proxy settings for XmlSerializer: flags for using a proxy, the default proxy and default
 * credentials, plus a server name and three encrypted credential strings.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Braranex.Aves.RemoteTasks.SharedSettings
{
    public class ProxySettingsInfo
    {
        /// <summary>
        /// All three flags default to true, so a document without these elements enables the proxy,
        /// the default proxy and default credentials.
        /// </summary>
        private bool _useProxyServer = true;
        [XmlElement("UseProxyServer")]
        public bool UseProxyServer
        {
            get { return _useProxyServer; }
            set { _useProxyServer = value; }
        }

        private bool _useDefaultProxyServer = true;
        [XmlElement("UseDefaultProxyServer")]
        public bool UseDefaultProxyServer
        {
            get { return _useDefaultProxyServer; }
            set { _useDefaultProxyServer = value; }
        }

        [XmlElement("ProxyServerName", IsNullable = false)]
        public string ProxyServerName { get; set; }

        private bool _useDefaultCredentials = true;
        [XmlElement("UseDefaultCredentials", IsNullable = false)]
        public bool UseDefaultCredentials
        {
            get { return _useDefaultCredentials; }
            set { _useDefaultCredentials = value; }
        }

        /// <summary>
        /// The credential strings are stored as given, and no encryption or decryption happens in
        /// this class. Because IsNullable is false, a null string is left out of the XML.
        /// </summary>
        [XmlElement("EncryptedUserDomainName", IsNullable = false)]
        public string EncryptedUserDomainName { get; set; }

        [XmlElement("EncryptedUsername", IsNullable = false)]
        public string EncryptedUsername { get; set; }

        [XmlElement("EncryptedPassword", IsNullable = false)]
        public string EncryptedPassword { get; set; }
    }
}
