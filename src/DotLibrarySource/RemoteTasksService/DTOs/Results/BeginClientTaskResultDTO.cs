/*
 * Replies to the begin-client-task and begin-server-task requests, each a result header plus the
 * new task's ID. The two classes are built the same way. Every constructor except the
 * parameterless one creates a fresh header, and only the three-argument form sets TaskID, so the
 * shorter forms leave TaskID null.
 */
using System;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class BeginClientTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        [DataMember]
        public String TaskID { get; set; }

        /// <summary>
        /// Leaves Header null as well as TaskID, so code reading Header must allow for that.
        /// </summary>
        public BeginClientTaskResultDTO()
        {
        }

        /// <summary>
        /// Code only; the message is set to null explicitly.
        /// </summary>
        public BeginClientTaskResultDTO(ResultCodes resultCode)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = null;
        }

        public BeginClientTaskResultDTO(ResultCodes resultCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
        }

        /// <summary>
        /// The only overload that sets TaskID, for example (OK, null, id) for a task that started.
        /// </summary>
        public BeginClientTaskResultDTO(ResultCodes resultCode, string message, String taskID)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
            TaskID = taskID;
        }
    }

    /// <summary>
    /// Same shape and constructors as BeginClientTaskResultDTO.
    /// </summary>
    [DataContract]
    public class BeginServerTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        [DataMember]
        public String TaskID { get; set; }

        public BeginServerTaskResultDTO()
        {
        }

        public BeginServerTaskResultDTO(ResultCodes resultCode)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = null;
        }

        public BeginServerTaskResultDTO(ResultCodes resultCode, string message)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
        }

        public BeginServerTaskResultDTO(ResultCodes resultCode, string message, String taskID)
        {
            Header = new ResultHeaderDTO();
            Header.ResultCode = resultCode;
            Header.ResultMessage = message;
            TaskID = taskID;
        }
    }
}
