// Stand-in for the ART server (Aves Remote Tasks), which is not in this tree: the real one commands other machines.
// It hosts the four RemoteTasks services with the project's ServiceHostFactory on net.tcp at 127.0.0.1 and keeps
// tokens (the project's TokenAuthenticationService), client tasks and their attachments in memory.
// The "encrypted" credentials of a token request are compared as given with the ones the server is started with.
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.DTOs;
using Braranex.Aves.RemoteTasks.DTOs.Requests;
using Braranex.Aves.RemoteTasks.DTOs.Results;
using Braranex.Aves.RemoteTasks.WCF;
using Braranex.Aves.RemoteTasks.WCF.Contracts;
using Braranex.SDK.Net.WCF;
using Braranex.SDK.Security.Authentication;

namespace Braranex.Stubs.ArtServer
{
    /// <summary>
    /// The running stand-in: its services reach it through Current
    /// </summary>
    public class ArtServer
    {
        internal static ArtServer Current;

        internal readonly TokenAuthenticationService Tokens;
        internal readonly ConcurrentDictionary<string, ArtTask> Tasks = new ConcurrentDictionary<string, ArtTask>();

        public string InternalServiceUri { get; private set; }
        public string InternalStreamingServiceUri { get; private set; }
        public string ExternalServiceUri { get; private set; }
        public string ExternalStreamingServiceUri { get; private set; }

        /// <summary>
        /// The four services listen on the four ports given (internal, internal streaming, external, external streaming):
        /// Mono's net.tcp gives every service host its own socket, so they cannot share one port
        /// </summary>
        public ArtServer(string username, string password, params int[] ports)
        {
            InternalServiceUri = Utils.GetInternalServiceUri(BaseUri(ports[0]));
            InternalStreamingServiceUri = Utils.GetInternalStreamingServiceUri(BaseUri(ports[1]));
            ExternalServiceUri = Utils.GetExternalServiceUri(BaseUri(ports[2]));
            ExternalStreamingServiceUri = Utils.GetExternalStreamingServiceUri(BaseUri(ports[3]));

            Tokens = new TokenAuthenticationService(name => name == username ? new ArtCredentials { Username = username, Password = password } : null);
            Current = this;

            ServiceHostFactory.GetNewAsTcpService<IInternalRequestsServiceWithCallback>(typeof(InternalRequestsService),
                InternalServiceUri, Constants.ServiceSuffix.V1.Endpoint.INTERNAL_SERVICE_ENDPOINT, false, true, true);
            ServiceHostFactory.GetNewAsTcpService<IInternalStreamingRequestsService>(typeof(InternalStreamingRequestsService),
                InternalStreamingServiceUri, Constants.ServiceSuffix.V1.Endpoint.INTERNAL_STREAMED_SERVICE_ENDPOINT, true, true, true);
            ServiceHostFactory.GetNewAsTcpService<IExternalRequestsService>(typeof(ExternalRequestsService),
                ExternalServiceUri, Constants.ServiceSuffix.V1.Endpoint.EXTERNAL_SERVICE_ENDPOINT, false, true, true);
            ServiceHostFactory.GetNewAsTcpService<IExternalStreamingRequestsService>(typeof(ExternalStreamingRequestsService),
                ExternalStreamingServiceUri, Constants.ServiceSuffix.V1.Endpoint.EXTERNAL_STREAMED_SERVICE_ENDPOINT, true, true, true);
        }

        private static string BaseUri(int port)
        {
            return "net.tcp://127.0.0.1:" + port + "/Aves/";
        }

        /// <summary>
        /// Checks the token, then finds the task
        /// </summary>
        internal ResultCodes FindTask(string token, string taskId, out ArtTask task)
        {
            task = null;
            if (!Tokens.CheckTokenValidity(token))
                return ResultCodes.AutenticationFailedDueToInvalidToken;
            if (taskId == null || !Tasks.TryGetValue(taskId, out task))
                return ResultCodes.InvalidTaskId;
            return ResultCodes.OK;
        }

        /// <summary>
        /// Updates the status of a confirmed task and tells the caller that began it through its callback
        /// </summary>
        internal ClientTaskExecutionStatusUpdateResultDTO UpdateStatus(ClientTaskExecutionStatusUpdateDTO request)
        {
            ArtTask task;
            ResultCodes code = FindTask(request.AuthorizationToken, request.TaskID, out task);
            if (code == ResultCodes.OK && !task.Confirmed)
                code = ResultCodes.InvalidTaskStatus;
            if (code != ResultCodes.OK)
                return new ClientTaskExecutionStatusUpdateResultDTO(code);

            if (((ICommunicationObject)task.Callback).State == CommunicationState.Opened)
                task.Callback.OnTaskExecutionStatusChanged(new OnTaskExecutionStatusChangedDTO(task.ID, request.Status, request.ServiceMessage));
            return new ClientTaskExecutionStatusUpdateResultDTO(ResultCodes.OK);
        }
    }

    class ArtCredentials : IAuthenticationCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// A client task kept in memory, with the callback of the caller that began it
    /// </summary>
    class ArtTask
    {
        public readonly string ID = Guid.NewGuid().ToString("N");
        public readonly BeginClientTaskDTO Request;
        public readonly IInternalRequestsServiceCallback Callback;
        public readonly ConcurrentDictionary<string, ArtAttachment> Attachments = new ConcurrentDictionary<string, ArtAttachment>();
        public bool Confirmed;

        public ArtTask(BeginClientTaskDTO request, IInternalRequestsServiceCallback callback)
        {
            Request = request;
            Callback = callback;
        }
    }

    class ArtAttachment
    {
        public TaskAttachmentInfoDTO Info;
        public byte[] Content;
    }
}
