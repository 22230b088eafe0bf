/*
 * Reply describing a task module: a result header, the module name and four-part version, and a
 * list of attachment names and lengths. Neither constructor with arguments fills the name, version
 * or attachments, so callers set those on success.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class GetTaskModuleResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set;}

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public TaskModuleVersionDTO ModuleVersion { get; set; }

        [DataMember]
        public TaskModuleAttachmentInfoDTO[] Attachments { get; set; }

        public GetTaskModuleResultDTO()
        {
        }

        public GetTaskModuleResultDTO(ResultCodes resultCode)
        {
            Header = new ResultHeaderDTO(resultCode, null);
        }

        public GetTaskModuleResultDTO(ResultHeaderDTO header)
        {
            Header = header;
        }
    }
}
