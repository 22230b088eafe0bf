/*
 * Carries one flag telling whether an operation completed; LegacyToolsServiceCallback receives it
 * and wraps it in event arguments for its handler.
 */
namespace Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Results
{
    public class OnAvesHaveProcessedRequestResultDTO
    {
        public bool OperationSuccesfullyCompleted { get; set; }

        public OnAvesHaveProcessedRequestResultDTO()
        {
        }

        public OnAvesHaveProcessedRequestResultDTO(bool operationSuccesfullyCompleted)
        {
            this.OperationSuccesfullyCompleted = operationSuccesfullyCompleted;
        }
    }
}
