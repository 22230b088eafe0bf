using System.ServiceModel;
using System.ServiceModel.Web;

using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.WCF.Contracts
{
    [ServiceContract(SessionMode = SessionMode.Required,
        CallbackContract = typeof(IExternalRequestsServiceCallback))]
    public interface IExternalRequestsService
    {
        [OperationContract]
        [WebInvoke]
        GetClientTaskResultDTO GetClientTask(GetClientTaskDTO request);

        [OperationContract]
        [WebInvoke]
        GetTaskModuleResultDTO GetClientTaskModule(GetClientTaskModuleDTO request);

        [OperationContract]
        [WebInvoke]
        ClientTaskExecutionStatusUpdateResultDTO UpdateClientTaskExecutionStatus(ClientTaskExecutionStatusUpdateDTO request);

        [OperationContract]
        [WebInvoke]
        GetsClientSettingsResultDTO GetClientSettings(GetsClientSettingsDTO request);

        /// <summary>
        /// Creates a client task and prepares ART to receive client tasks
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        BeginClientTaskResultDTO BeginClientTask(BeginClientTaskDTO request);

        /// <summary>
        /// Confirms that a given task is completed and can run
        /// All attachments ARE considered to be already uploded and ready to be processed
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        ConfirmClientTaskResultDTO ConfirmClientTask(ConfirmClientTaskDTO request);

        /// <summary>
        /// Creates a server task and prepares ART to receive server tasks
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        BeginServerTaskResultDTO BeginServerTask(BeginServerTaskDTO request);

        /// <summary>
        /// Confirms that a given SERVER task is completed and can run
        /// All attachments ARE considered to be already uploded and ready to be processed
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        ConfirmServerTaskResultDTO ConfirmServerTask(ConfirmServerTaskDTO request);

        [OperationContract]
        [WebInvoke]
        AbortClientTaskResultDTO AbortClientTask(AbortClientTaskDTO request);
    }

    public interface IExternalRequestsServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnTaskExecutionStatusChanged(OnTaskExecutionStatusChangedDTO response);
    }
}
