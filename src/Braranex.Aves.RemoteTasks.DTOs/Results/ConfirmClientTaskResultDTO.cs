/*
 * Data-contract reply to a client task confirmation: a ResultHeaderDTO plus the external service
 * and streaming URIs. Each static factory fills Header, while the parameterless constructor leaves
 * it null.
 */
using System.Runtime.Serialization;
using Braranex.Aves.RemoteTasks.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.DTOs.Results
{
    [DataContract]
    public class ConfirmClientTaskResultDTO
    {
        [DataMember]
        public ResultHeaderDTO Header { get; set; }

        [DataMember]
        public string ExternalServiceUri { get; set; }

        [DataMember]
        public string ExternalStreamingServiceUri { get; set; }

        public ConfirmClientTaskResultDTO()
        {
        }

        public static ConfirmClientTaskResultDTO GetAsFailed(ResultCodes returnCode)
        {
            // Delegates with a null message, so the reply carries only the code.
            return GetAsFailed(returnCode, null);
        }

        public static ConfirmClientTaskResultDTO GetAsFailed(ResultCodes returnCode, string message)
        {
            ConfirmClientTaskResultDTO response = new ConfirmClientTaskResultDTO();
            response.Header = new ResultHeaderDTO();
            response.Header.ResultCode = returnCode;
            response.Header.ResultMessage = message;

            // A failed reply carries no URIs; among these factories only GetAsOK fills them.
            response.ExternalServiceUri = null;
            response.ExternalStreamingServiceUri = null;

            return response;
        }

        public static ConfirmClientTaskResultDTO GetAsOK(string externalServiceUri, string externalStreamingServiceUri)
        {
            ConfirmClientTaskResultDTO response = new ConfirmClientTaskResultDTO();
            response.Header = new ResultHeaderDTO();
            // Success uses ResultCodes.OK with no message, and the URIs are stored as given, null
            // included.
            response.Header.ResultCode = ResultCodes.OK;
            response.Header.ResultMessage = null;

            response.ExternalServiceUri = externalServiceUri;
            response.ExternalStreamingServiceUri = externalStreamingServiceUri;

            return response;
        }
    }
}
