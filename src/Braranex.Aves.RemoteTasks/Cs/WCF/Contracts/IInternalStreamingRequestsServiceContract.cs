/*
 * Declares the request-reply contract for uploading client and server task attachments. Unlike the
 * external streaming contract, it has no WebInvoke attributes and no download operations.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.WCF.Contracts
{
    [ServiceContract]
    public interface IInternalStreamingRequestsService
    {
        [OperationContract(IsOneWay = false)]
        UploadClientTaskAttachmentResultDTO UploadClientTaskAttachment(UploadClientTaskAttachmentDTO request);

        [OperationContract(IsOneWay = false)]
        UploadServerTaskAttachmentResultDTO UploadServerTaskAttachment(UploadServerTaskAttachmentDTO request);
    }
}
