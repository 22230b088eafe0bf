// Stand-in for the ART server (Aves Remote Tasks), which is not in this tree: its four services.
// They answer token, client task, status and attachment calls from their requests; every other operation
// is answered with ResultCodes.UnsupportedRequestAction.
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs;
using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;
using Braranex.Aves.RemoteTasks.WCF.Contracts;

namespace Braranex.Stubs.ArtServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class InternalRequestsService : IInternalRequestsServiceWithCallback
    {
        public AcquireAuthorizationTokenResultDTO AcquireAuthenticationToken(AcquireAuthorizationTokenDTO request)
        {
            string token;
            if (request.AuthenticationData == null)
                return new AcquireAuthorizationTokenResultDTO(ResultCodes.InvalidRequestArguments, "AuthenticationData is missing");
            if (!ArtServer.Current.Tokens.Authenticate(request.AuthenticationData.EncryptedUsername, request.AuthenticationData.EncryptedPassword, out token))
                return new AcquireAuthorizationTokenResultDTO(ResultCodes.AutenticationFailedDueToInvalidCredentials, "Invalid credentials");
            return new AcquireAuthorizationTokenResultDTO(token);
        }

        public ReleaseAuthorizationTokenResultDTO ReleaseAuthenticationToken(ReleaseAuthorizationTokenDTO request)
        {
            if (!ArtServer.Current.Tokens.CheckTokenValidity(request.AuthorizationToken))
                return new ReleaseAuthorizationTokenResultDTO(ResultCodes.AutenticationFailedDueToInvalidToken, null);
            ArtServer.Current.Tokens.TryToDisposeToken(request.AuthorizationToken);
            return new ReleaseAuthorizationTokenResultDTO(request.AuthorizationToken);
        }

        public BeginClientTaskResultDTO BeginClientTask(BeginClientTaskDTO request)
        {
            if (!ArtServer.Current.Tokens.CheckTokenValidity(request.AuthorizationToken))
                return new BeginClientTaskResultDTO(ResultCodes.AutenticationFailedDueToInvalidToken);
            ArtTask task = new ArtTask(request, OperationContext.Current.GetCallbackChannel<IInternalRequestsServiceCallback>());
            ArtServer.Current.Tasks[task.ID] = task;
            return new BeginClientTaskResultDTO(ResultCodes.OK, null, task.ID);
        }

        public ConfirmClientTaskResultDTO ConfirmClientTask(ConfirmClientTaskDTO request)
        {
            ArtTask task;
            ResultCodes code = ArtServer.Current.FindTask(request.AuthorizationToken, request.TaskID, out task);
            if (code == ResultCodes.OK && task.Confirmed)
                code = ResultCodes.InvalidTaskStatus;
            if (code != ResultCodes.OK)
                return ConfirmClientTaskResultDTO.GetAsFailed(code);
            task.Confirmed = true;
            return ConfirmClientTaskResultDTO.GetAsOK(ArtServer.Current.ExternalServiceUri, ArtServer.Current.ExternalStreamingServiceUri);
        }

        public ClientTaskExecutionStatusUpdateResultDTO UpdateClientTaskExecutionStatus(ClientTaskExecutionStatusUpdateDTO request)
        {
            return ArtServer.Current.UpdateStatus(request);
        }

        public BeginServerTaskResultDTO BeginServerTask(BeginServerTaskDTO request)
        {
            return new BeginServerTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public ConfirmServerTaskResultDTO ConfirmServerTask(ConfirmServerTaskDTO request)
        {
            return new ConfirmServerTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public AbortClientTaskResultDTO AbortClientTask(AbortClientTaskDTO request)
        {
            return new AbortClientTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }
    }

    public class InternalStreamingRequestsService : IInternalStreamingRequestsService
    {
        public UploadClientTaskAttachmentResultDTO UploadClientTaskAttachment(UploadClientTaskAttachmentDTO request)
        {
            using (request)
            {
                ArtTask task;
                ResultCodes code = ArtServer.Current.FindTask(request.AuthorizationToken, request.TaskID, out task);
                if (code == ResultCodes.OK && task.Confirmed)
                    code = ResultCodes.InvalidTaskStatus;
                if (code != ResultCodes.OK)
                    return new UploadClientTaskAttachmentResultDTO(code);

                MemoryStream content = new MemoryStream();
                request.FileStream.CopyTo(content);
                ArtAttachment attachment = new ArtAttachment();
                attachment.Content = content.ToArray();
                attachment.Info = new TaskAttachmentInfoDTO(Guid.NewGuid().ToString("N"), request.FileName, attachment.Content.Length);
                task.Attachments[attachment.Info.ID] = attachment;
                return new UploadClientTaskAttachmentResultDTO(ResultCodes.OK);
            }
        }

        public UploadServerTaskAttachmentResultDTO UploadServerTaskAttachment(UploadServerTaskAttachmentDTO request)
        {
            using (request)
                return new UploadServerTaskAttachmentResultDTO(ResultCodes.UnsupportedRequestAction);
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ExternalRequestsService : IExternalRequestsService
    {
        public GetClientTaskResultDTO GetClientTask(GetClientTaskDTO request)
        {
            ArtTask task;
            ResultCodes code = ArtServer.Current.FindTask(request.AuthorizationToken, request.TaskID, out task);
            if (code == ResultCodes.OK && !task.Confirmed)
                code = ResultCodes.InvalidTaskStatus;
            if (code != ResultCodes.OK)
                return new GetClientTaskResultDTO(code);

            GetClientTaskResultDTO result = new GetClientTaskResultDTO(ResultCodes.OK);
            result.TaskID = task.ID;
            result.ModuleName = task.Request.ModuleName;
            if (task.Request.ModuleVersion != null)
                result.ModuleVersion = new TaskModuleVersionDTO(task.Request.ModuleVersion.Major, task.Request.ModuleVersion.Minor, 0, 0);
            result.OperationName = task.Request.OperationName;
            result.ConfigurationSerialized = task.Request.ConfigurationSerialized;
            result.ParametersSerialized = task.Request.ParametersSerialized;
            result.Attachments = task.Attachments.Values.Select(a => a.Info).ToArray();
            return result;
        }

        public ClientTaskExecutionStatusUpdateResultDTO UpdateClientTaskExecutionStatus(ClientTaskExecutionStatusUpdateDTO request)
        {
            return ArtServer.Current.UpdateStatus(request);
        }

        public GetTaskModuleResultDTO GetClientTaskModule(GetClientTaskModuleDTO request)
        {
            return new GetTaskModuleResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        /// <summary>
        /// Its result has no header to carry the code: the fault says it
        /// </summary>
        public GetsClientSettingsResultDTO GetClientSettings(GetsClientSettingsDTO request)
        {
            throw new FaultException(ResultCodes.UnsupportedRequestAction.ToString());
        }

        public BeginClientTaskResultDTO BeginClientTask(BeginClientTaskDTO request)
        {
            return new BeginClientTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public ConfirmClientTaskResultDTO ConfirmClientTask(ConfirmClientTaskDTO request)
        {
            return ConfirmClientTaskResultDTO.GetAsFailed(ResultCodes.UnsupportedRequestAction);
        }

        public BeginServerTaskResultDTO BeginServerTask(BeginServerTaskDTO request)
        {
            return new BeginServerTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public ConfirmServerTaskResultDTO ConfirmServerTask(ConfirmServerTaskDTO request)
        {
            return new ConfirmServerTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public AbortClientTaskResultDTO AbortClientTask(AbortClientTaskDTO request)
        {
            return new AbortClientTaskResultDTO(ResultCodes.UnsupportedRequestAction);
        }
    }

    public class ExternalStreamingRequestsService : IExternalStreamingRequestsService
    {
        public DownloadClientTaskAttachmentResultDTO DownloadClientTaskAttachment(DownloadClientTaskAttachmentDTO request)
        {
            ArtTask task;
            ArtAttachment attachment = null;
            ResultCodes code = ArtServer.Current.FindTask(request.AuthorizationToken, request.TaskID, out task);
            if (code == ResultCodes.OK && (request.AttachmentID == null || !task.Attachments.TryGetValue(request.AttachmentID, out attachment)))
                code = ResultCodes.InvalidTaskAttachmentId;
            if (code != ResultCodes.OK)
                return new DownloadClientTaskAttachmentResultDTO(code, null, null, Stream.Null);
            var info = new StreamedTaskAttachmentInfoDTO { ID = attachment.Info.ID, FileName = attachment.Info.FileName, FileSize = attachment.Content.Length };
            return new DownloadClientTaskAttachmentResultDTO(ResultCodes.OK, null, info, new MemoryStream(attachment.Content));
        }

        public DownloadTaskModuleAttachmentResultDTO DownloadClientTaskModuleAttachment(DownloadClientTaskModuleAttachmentDTO request)
        {
            return new DownloadTaskModuleAttachmentResultDTO(ResultCodes.UnsupportedRequestAction, null, null, Stream.Null);
        }

        public UploadClientTaskAttachmentResultDTO UploadClientTaskAttachment(UploadClientTaskAttachmentDTO request)
        {
            using (request)
                return new UploadClientTaskAttachmentResultDTO(ResultCodes.UnsupportedRequestAction);
        }

        public UploadServerTaskAttachmentResultDTO UploadServerTaskAttachment(UploadServerTaskAttachmentDTO request)
        {
            using (request)
                return new UploadServerTaskAttachmentResultDTO(ResultCodes.UnsupportedRequestAction);
        }
    }
}
