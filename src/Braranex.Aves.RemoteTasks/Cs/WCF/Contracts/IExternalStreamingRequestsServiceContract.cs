/*
 * Declares the request-reply contract for moving task files. It has two download operations and
 * two upload operations, and each returns a result DTO. It has no session mode or callback
 * contract, unlike IExternalRequestsService.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.WCF.Contracts
{
    [ServiceContract]
    public interface IExternalStreamingRequestsService
    {
        /// <summary>
        /// IsOneWay = false makes the caller wait for the result DTO, and WebInvoke lets a web HTTP
        /// endpoint expose the operation as a POST.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke]
        DownloadClientTaskAttachmentResultDTO DownloadClientTaskAttachment(DownloadClientTaskAttachmentDTO request);

        [OperationContract(IsOneWay = false)]
        [WebInvoke]
        DownloadTaskModuleAttachmentResultDTO DownloadClientTaskModuleAttachment(DownloadClientTaskModuleAttachmentDTO request);

        [OperationContract(IsOneWay = false)]
        [WebInvoke]
        UploadClientTaskAttachmentResultDTO UploadClientTaskAttachment(UploadClientTaskAttachmentDTO request);


        [OperationContract(IsOneWay = false)]
        [WebInvoke]
        UploadServerTaskAttachmentResultDTO UploadServerTaskAttachment(UploadServerTaskAttachmentDTO request);

    }
}
