/*
 * Tracks named activity timings in memory. StartActivity stores a new record with a start time,
 * StopActivity stamps the stop time on the same record, and GetActivity or GetActivities read the
 * records back. Persist(bool) runs the overridable Persist hook and can then clear the store,
 * while Dispose empties and releases it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Braranex.SDK.Tracing.Performance
{
    public class CommonPerformanceTracingService : IPerfomanceTracingService, IDisposable
    {
        /// <summary>
        /// Holds one record per activity key, and the most recent StartActivity for a key wins.
        /// </summary>
        private ConcurrentDictionary<string, IActivityPerformanceInfo> _Data;

        public CommonPerformanceTracingService()
        {
            _Data = new ConcurrentDictionary<string, IActivityPerformanceInfo>();
        }

        public virtual void StartActivity(string key)
        {
            CommonActivityPerformanceInfo info = new CommonActivityPerformanceInfo(key, DateTime.Now);
            // Any existing record is removed before the add, so restarting a key resets it instead
            // of keeping its old stop time.
            if (_Data.ContainsKey(key))
            {
                IActivityPerformanceInfo oldInfo;
                _Data.TryRemove(key, out oldInfo);
            }
            _Data.TryAdd(key, info);
        }

        public virtual void StartActivity(string key, DateTime customStartTime)
        {
            CommonActivityPerformanceInfo info = new CommonActivityPerformanceInfo(key, customStartTime);
            if (_Data.ContainsKey(key))
            {
                IActivityPerformanceInfo oldInfo;
                _Data.TryRemove(key, out oldInfo);
            }
            _Data.TryAdd(key, info);
        }

        public virtual void StopActivity(string key)
        {
            DateTime stopTime = DateTime.Now;

            // A key that was never started, or has been cleared, is ignored and no record is
            // created.
            if (_Data.ContainsKey(key))
            {
                IActivityPerformanceInfo info;
                _Data.TryGetValue(key, out info);
                if (info != null)
                {
                    info.StopTime = stopTime;
                }
            }
        }

        public void StopActivity(string key, DateTime customStopTime)
        {
            DateTime stopTime = customStopTime;

            if (_Data.ContainsKey(key))
            {
                IActivityPerformanceInfo info;
                _Data.TryGetValue(key, out info);
                if (info != null)
                {
                    info.StopTime = stopTime;
                }
            }
        }

        public virtual IActivityPerformanceInfo GetActivity(string key)
        {
            if (_Data.ContainsKey(key))
            {
                IActivityPerformanceInfo info;
                _Data.TryGetValue(key, out info);
                return info;
            }
            else
            {
                return null;
            }
        }

        public virtual IActivityPerformanceInfo[] GetActivities()
        {
            List<IActivityPerformanceInfo> infoList = new List<IActivityPerformanceInfo>();

            // The values are copied into a new array, so later starts or clears do not change it.
            // The records inside it are still the same objects that StopActivity updates.
            lock (_Data)
            {
                foreach (KeyValuePair<string, IActivityPerformanceInfo> kvp in _Data)
                {
                    infoList.Add(kvp.Value);
                }
            }

            return infoList.ToArray();
        }

        public void Clear()
        {
            _Data.Clear();
        }

        public void Persist(bool clearAfterPersist)
        {
            // The hook runs before clearing, so an override sees every record.
            Persist();

            if (clearAfterPersist == true)
            {
                Clear();
            }
        }

        /// <summary>
        /// Empty and virtual, so an override decides where the records go.
        /// </summary>
        public virtual void Persist()
        {
        }

        public void Dispose()
        {
            // Once _Data is null, the other members can no longer be used on this instance.
            if (_Data != null)
            {
                _Data.Clear();
                _Data = null;
            }
        }
    }
}
