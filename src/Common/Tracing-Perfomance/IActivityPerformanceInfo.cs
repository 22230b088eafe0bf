/*
 * Describes one timed activity: an ID, start and stop times that are optional and settable, and
 * its elapsed time given in three forms.
 */
using System;

namespace Braranex.SDK.Tracing.Performance
{
    public interface IActivityPerformanceInfo
    {
        string ID { get; }

        DateTime? StartTime { get; set; }

        DateTime? StopTime { get; set; }

        TimeSpan? Elapsed { get; }

        double ElapsedSeconds { get; }

        double ElapsedMilliseconds { get; }
    }
}
