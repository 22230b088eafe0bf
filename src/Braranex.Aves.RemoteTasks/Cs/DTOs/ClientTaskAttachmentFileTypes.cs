/*
 * Lists the kinds of attachment file, with the names XmlSerializer writes; no member has value 2.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum ClientTaskAttachmentFileTypes
    {
        [EnumMember]
        [XmlEnum("unknown")]
        Unknown = 0,

        [EnumMember]
        [XmlEnum("pdf")]
        PDF = 1,

        [EnumMember]
        [XmlEnum("avesClientActionScript")]
        AvesClientActionScript = 3
    }
}
