using System.ServiceModel;
using System.ServiceModel.Web;

using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.WCF.Contracts
{
    [ServiceContract(SessionMode = SessionMode.Required,
        CallbackContract = typeof(IInternalRequestsServiceCallback))]
    public interface IInternalRequestsServiceWithCallback
    {
        [OperationContract]
        AcquireAuthorizationTokenResultDTO AcquireAuthenticationToken(AcquireAuthorizationTokenDTO request);

        [OperationContract]
        ReleaseAuthorizationTokenResultDTO ReleaseAuthenticationToken(ReleaseAuthorizationTokenDTO request);

        /// <summary>
        /// Creates a client task and prepares ART to receive client tasks
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        BeginClientTaskResultDTO BeginClientTask(BeginClientTaskDTO request);

        /// <summary>
        /// Confirms that a given task is completed and can run
        /// All attachments ARE considered to be already uploded and ready to be processed
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        ConfirmClientTaskResultDTO ConfirmClientTask(ConfirmClientTaskDTO request);

        /// <summary>
        /// Creates a server task and prepares ART to receive server tasks
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        BeginServerTaskResultDTO BeginServerTask(BeginServerTaskDTO request);

        /// <summary>
        /// Confirms that a given SERVER task is completed and can run
        /// All attachments ARE considered to be already uploded and ready to be processed
        /// This method SHOULD be called AFTER successful authorization 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        ConfirmServerTaskResultDTO ConfirmServerTask(ConfirmServerTaskDTO request);

        [OperationContract]
        AbortClientTaskResultDTO AbortClientTask(AbortClientTaskDTO request);

        [OperationContract]
        ClientTaskExecutionStatusUpdateResultDTO UpdateClientTaskExecutionStatus(ClientTaskExecutionStatusUpdateDTO request);
    }

    public interface IInternalRequestsServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnTaskExecutionStatusChanged(OnTaskExecutionStatusChangedDTO response);
    }
}
