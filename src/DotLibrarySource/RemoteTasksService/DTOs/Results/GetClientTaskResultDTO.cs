/*
 * Holds three types across two namespaces: an exception carrying a ResultCodes value for streaming
 * failures, a description of one task attachment, and the full reply for a client-task lookup. The
 * reply lists attachments only by ID, name and length, with no content. It also carries the task's
 * module, version, operation, serialized parameters and configuration, and the source that
 * produced it.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs;
using Braranex.Aves.RemoteTasks.DTOs.Requests;
 
namespace Braranex.Aves.RemoteTasks.DTOs
{
    /// <summary>
    /// The message goes to the base Exception, and the code is read-only after construction.
    /// </summary>
    public class StreamingChannelException: Exception
    {
        public ResultCodes ResultCode
        {
            get { return _ResultCode; }
        }
        /// <summary>
        /// Defaults to UnknownError, but the only constructor always overwrites it.
        /// </summary>
        private ResultCodes _ResultCode = ResultCodes.UnknownError;

        public StreamingChannelException(ResultCodes resultCode, string message):
            base(message)
        {
            _ResultCode = resultCode;
        }
    }

    [DataContract]
    public class TaskAttachmentInfoDTO
    {
        [DataMember]
        public string ID { get; set; }
        
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public long FileLength { get; set; }

        public TaskAttachmentInfoDTO()
        {
        }

        public TaskAttachmentInfoDTO(string id, string fileName, long fileLength)
        {
            ID = id;
            FileName = fileName;
            FileLength = fileLength;
        }
    }
}

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class GetClientTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        [DataMember]
        public PublicResultSourceInfoDTO Source { get; set; }

        [DataMember]
        public String TaskID { get; set; }

        [DataMember]
        public String ModuleName { get; set; }

        [DataMember]
        public TaskModuleVersionDTO ModuleVersion { get; set; }

        [DataMember]
        public String OperationName { get; set; }

        [DataMember]
        public String ConfigurationSerialized { get; set; }

        [DataMember]
        public String ParametersSerialized { get; set; }

        /// <summary>
        /// May be null, since neither constructor with arguments sets it and callers must fill it
        /// themselves.
        /// </summary>
        [DataMember]
        public TaskAttachmentInfoDTO[] Attachments { get; set; }

        public GetClientTaskResultDTO()
        {
        }

        /// <summary>
        /// Error form: a header with a null message and no source, with all task fields left null.
        /// </summary>
        public GetClientTaskResultDTO(ResultCodes resultCode)
        {
            Header = new ResultHeaderDTO(resultCode, null);
            Source = null;
        }

        public GetClientTaskResultDTO(ResultHeaderDTO header, PublicResultSourceInfoDTO source)
        {
            Header = header;
            Source = source;
        }
    }
}
