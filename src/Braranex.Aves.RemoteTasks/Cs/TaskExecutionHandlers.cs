/*
 * Declares the handler signature that receives task status change arguments.
 */
using Braranex.Aves.RemoteTasks.DTOs.Results;

namespace Braranex.Aves.RemoteTasks
{
    public delegate void TaskExecutionStatusChangedHandler(TaskStatusChangedEventArgs e);
}
