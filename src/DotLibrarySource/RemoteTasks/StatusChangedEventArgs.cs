/*
 * Event data holding a task identifier and an execution status. Both are set once in the
 * constructor and exposed read-only, so handlers cannot change what the raiser reported.
 */
using System;
using Braranex.Aves.RemoteTasks.DTOs;

namespace Braranex.Aves.RemoteTasks
{
    public class TaskStatusChangedEventArgs : EventArgs
    {
        private String _TaskId;
        private TaskExecutionStatus _Status;

        public String TaskID 
        {
            get { return _TaskId; }
        }

        public TaskExecutionStatus Status
        {
            get { return _Status; }
        }

        public TaskStatusChangedEventArgs(String taskId, TaskExecutionStatus status)
        {
            _TaskId = taskId;
            _Status = status;
        }
    }
}
