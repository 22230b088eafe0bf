/*
 * Declares version 1 of the legacy tools contract. It has seven request-reply operations, covering
 * archiving, deleting, mailing, showing, printing, navigation and mail-to, and each returns a
 * LegacyRequestResultDTO.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts
{
    /// <summary>
    /// SessionMode.Required means the endpoint binding must support sessions. The callback contract
    /// gives the service a channel back to the connected client.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required,
        CallbackContract = typeof(ILegacyToolsServiceCallback))]
    public interface ILegacyToolsService
    {
        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO ArchiveDocument(ArchiviationRequestDTO request);

        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO DeleteArchive(DeleteArchiveRequestDTO request);

        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO SendArchiveViaMail(SendArchiveViaEmailRequestDTO request);

        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO ShowArchive(ShowArchiveRequestDTO request);

        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO PrintDocument(PrintDocumentRequestDTO request);

        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO NavigateTo(NavigateToRequestDTO request);
        
        [OperationContract]
        [WebInvoke]
        LegacyRequestResultDTO MailTo(MailToRequestDTO request);

    }

    /// <summary>
    /// The service must implement this interface on the client side to receive the duplex callback.
    /// </summary>
    public interface ILegacyToolsServiceCallback
    {
        /// <summary>
        /// One-way, so the service sends the result DTO without waiting for the client to process
        /// it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnAvesHaveProcessedRequest(OnAvesHaveProcessedRequestResultDTO response);

    }
}
