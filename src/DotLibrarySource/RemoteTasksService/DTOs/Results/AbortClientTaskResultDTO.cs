/*
 * Reply to an abort request, holding only a result header. The code-only constructor builds a
 * header with a null message; the other takes a header prepared by the caller.
 */
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class AbortClientTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        public AbortClientTaskResultDTO()
        {
        }

        public AbortClientTaskResultDTO(ResultCodes resultCode)
        {
            Header = new ResultHeaderDTO(resultCode, null);
        }

        public AbortClientTaskResultDTO(ResultHeaderDTO header)
        {
            Header = header;
        }
    }
}
