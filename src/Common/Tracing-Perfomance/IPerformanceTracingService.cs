/*
 * Declares a disposable service that times activities by string key. Each activity can be started
 * and stopped with or without a caller-given time, then read back one at a time or all together.
 * The set of activities can be cleared, or persisted with an option to clear afterwards.
 */
using System;
namespace Braranex.SDK.Tracing.Performance
{
    public interface IPerfomanceTracingService : IDisposable
    {
        void StartActivity(string key);

        void StartActivity(string key, DateTime customStartTime);

        void StopActivity(string key);

        void StopActivity(string key, DateTime customStopTime);

        IActivityPerformanceInfo GetActivity(string key);

        IActivityPerformanceInfo[] GetActivities();

        void Clear();

        void Persist();

        void Persist(bool clearAfterPersist);
    }
}
