using System;
using System.Collections.Generic;
using System.Linq;

namespace Braranex.SDK.Tracing.Performance
{
    /// <summary>
    ///     Implementazione di <see cref="IPerfomanceTracingService"/> non operativa che può essere utilizzata
    ///     per il tracciamento delle prestazioni in modalità silente e non invasiva.
    /// </summary>
    public class NullPerformanceTracingService : IPerfomanceTracingService, IDisposable
    {
        #region Public methods

        /// <summary>
        ///     Non-op.
        /// </summary>
        /// <param name="key"> Non-op. </param>
        public void StartActivity(string key)
        {
        } /* StartActivity */

        /// <summary>
        ///     Non-op.
        /// </summary>
        /// <param name="key"> Non-op. </param>
        /// <param name="customStartTime"> Non-op. </param>
        public void StartActivity(string key, DateTime customStartTime)
        {
        } /* StartActivity */

        /// <summary>
        ///     Non-op.
        /// </summary>
        /// <param name="key"> Non-op. </param>
        public void StopActivity(string key)
        {

        } /* StopActivity */

        /// <summary>
        ///     Non-op.
        /// </summary>
        /// <param name="key"> Non-op. </param>
        /// <param name="customStopTime"> Non-op. </param>
        public void StopActivity(string key, DateTime customStopTime)
        {
        } /* StopActivity */

        /// <summary>
        ///     Restituisce sempre <c>null</c>.
        /// </summary>
        /// <param name="key"> Non-op. </param>
        /// <returns> Restituisce sempre <c>null</c>. </returns>
        public IActivityPerformanceInfo GetActivity(string key)
        {
            return null;
        } /* GetActivity */

        /// <summary>
        ///     Restituisce un array di elementi vuoto.
        /// </summary>
        /// <returns> Restituisce un array di elementi vuoto. </returns>
        public IActivityPerformanceInfo[] GetActivities()
        {
            return new List<CommonActivityPerformanceInfo>().ToArray();
        } /* GetActivities */

        /// <summary>
        ///     Non-op.
        /// </summary>
        public void Clear()
        {            
        } /* Clear */

        /// <summary>
        ///     Non-op.
        /// </summary>
        /// <param name="clearAfterPersist"> Non-op. </param>
        public void Persist(bool clearAfterPersist)
        {
        } /* Persist */

        /// <summary>
        ///     Non-op.
        /// </summary>
        public void Persist()
        {
        } /* Persist */

        /// <summary>
        ///     Non-op.
        /// </summary>
        public void Dispose()
        {
        } /* Dispose */

        #endregion /* Public methods */
    } /* NullPerformanceTracingService */
} /* Braranex.SDK.Tracing.Performance */
