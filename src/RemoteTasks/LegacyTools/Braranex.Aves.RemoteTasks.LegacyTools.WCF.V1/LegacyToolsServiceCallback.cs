/*
 * WCF callback object that turns each OnAvesHaveProcessedRequest call from the service into a call
 * of the handler given at construction, wrapping the result in OnAvesHaveProcessedRequestArgs.
 */
using System;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Results;

namespace Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1
{
    /// <summary>
    /// With UseSynchronizationContext false, callbacks run on a WCF thread instead of being posted
    /// to the synchronization context of the thread that opened the channel. A handler that touches
    /// UI must therefore marshal the call itself.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class LegacyToolsServiceCallback : ILegacyToolsServiceCallback
    {
        public class OnAvesHaveProcessedRequestArgs : EventArgs
        {
            private OnAvesHaveProcessedRequestResultDTO _Result;
            public OnAvesHaveProcessedRequestResultDTO Result { get { return this._Result; } }

            public OnAvesHaveProcessedRequestArgs(OnAvesHaveProcessedRequestResultDTO result)
            {
                this._Result = result;
            }
        }

        public EventHandler<OnAvesHaveProcessedRequestArgs> _OnAvesHaveProcessedRequestHandler;

        public LegacyToolsServiceCallback(EventHandler<OnAvesHaveProcessedRequestArgs> onAvesHaveProcessedRequestHandler)
        {
            this._OnAvesHaveProcessedRequestHandler = onAvesHaveProcessedRequestHandler;
        }

        public void OnAvesHaveProcessedRequest(OnAvesHaveProcessedRequestResultDTO response)
        {
            if (this._OnAvesHaveProcessedRequestHandler != null)
            {
                // The sender is always null, and when no handler is set the notification is
                // dropped.
                this._OnAvesHaveProcessedRequestHandler(null, new OnAvesHaveProcessedRequestArgs(response));
            }
        }
    }
}
