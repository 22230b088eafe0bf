/*
 * Contracts exchanged around task notifications and sessions. Two carry only a task ID, two wrap a
 * result header for login and log-off, and one reports a task's new execution status with a
 * service message. All use data contract serialization, and each parameterless constructor leaves
 * members null or at their defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class OnClientHaveReceivedResultDTO
    {
        [DataMember]
        public String TaskID { get; set; }

        public OnClientHaveReceivedResultDTO()
        {
        }

        public OnClientHaveReceivedResultDTO(String taskId)
        {
            TaskID = taskId;
        }
    }

    /// <summary>
    /// The header is passed in whole, not built here, so a null argument leaves Header null.
    /// </summary>
    [DataContract]
    public class LoginResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        public LoginResultDTO() 
        {
        }

        public LoginResultDTO(ResultHeaderDTO header)
        {
            Header = header; 
        }
    }

    [DataContract]
    public class LogOffResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        public LogOffResultDTO()
        {
        }

        public LogOffResultDTO(ResultHeaderDTO header)
        {
            Header = header;
        }
    }

    [DataContract]
    public class OnNewClientTaskIsAvailableResultDTO
    {
        [DataMember]
        public String TaskID { get; set; }

        public OnNewClientTaskIsAvailableResultDTO()
        {
        }

        public OnNewClientTaskIsAvailableResultDTO(String taskId)
        {
            TaskID = taskId;
        }
    }

    /// <summary>
    /// Unlike TaskStatusChangedEventArgs, which exposes only the ID and status, this also carries a
    /// free-text ServiceMessage.
    /// </summary>
    [DataContract]
    public class OnTaskExecutionStatusChangedDTO
    {
        [DataMember]
        public String TaskID { get; set; }

        [DataMember]
        public TaskExecutionStatus Status { get; set; }

        [DataMember]
        public String ServiceMessage { get; set; }

        public OnTaskExecutionStatusChangedDTO()
        {
        }
        
        public OnTaskExecutionStatusChangedDTO(String  taskId, TaskExecutionStatus status, String message)
        {
            TaskID = taskId;
            Status = status;
            ServiceMessage = message;
        }
    }
}
