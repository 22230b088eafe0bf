using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum TaskExecutionStatus
    {
        /// <summary>
        /// Indicates that the status is not communicated by the client
        /// </summary>
        [EnumMember]
        [XmlEnum("unknown")]
        Unknown = 0,

        /// <summary>
        /// Indicates that the task has been received from the client
        /// </summary>
        [EnumMember]
        [XmlEnum("taskReceivedFromClient")]
        TaskReceivedFromClient = 10,

        /// <summary>
        /// Indicates that the task execution was aborted
        /// </summary>
        [EnumMember]
        [XmlEnum("taskExecutionAborted")]
        TaskExecutionAborted = 21,

        /// <summary>
        /// Indicates that the task execution failed
        /// </summary>
        [EnumMember]
        [XmlEnum("taskExecutionFailed")]
        TaskExecutionFailed = 22,

        /// <summary>
        /// Indicates that the task execution succeeded
        /// </summary>
        [EnumMember]
        [XmlEnum("taskExecutionSucceeded")]
        TaskExecutionSucceeded = 23
    }
}
