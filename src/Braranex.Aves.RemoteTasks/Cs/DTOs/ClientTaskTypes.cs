/*
 * Lists the kinds of client task with their XML names print, show and custom; the values go up in
 * steps of ten.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum ClientTaskTypes
    {
        [EnumMember]
        [XmlEnum("print")]
        PrintAttachment = 10,

        [EnumMember]
        [XmlEnum("show")]
        ShowAttachment = 20,

        [EnumMember]
        [XmlEnum("custom")]
        Custom = 30
    }
}
