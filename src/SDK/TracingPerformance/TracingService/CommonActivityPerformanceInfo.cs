using System;

namespace Braranex.SDK.Tracing.Performance
{
    /// <summary>
    ///     Implementazione di <see cref="IActivityPerformanceInfo"/> per un oggetto che incapsula le informazioni relative alle prestazioni di
    ///     una certa attività; usato quando non è necessario applicare logiche specifiche per l'oggetto <see cref="IActivityPerformanceInfo"/> in uso, 
    ///     come avviene ad esempio nel caso di tracciamento delle chiamate ai WebServices.
    /// </summary>
    public class CommonActivityPerformanceInfo : IActivityPerformanceInfo
    {
        #region Members

        private string _ID;
        private DateTime? _StartTime;
        private DateTime? _StopTime;

        #endregion  /* Members */

        #region Inizializzazione

        /// <summary>
        ///     Inizializza una nuova istanza della classe <see cref="CommonActivityPerformanceInfo"/>.
        /// </summary>
        /// <param name="id"> Il valore che definisce l'identificativo dell'attività censita dall'oggetto. </param>
        public CommonActivityPerformanceInfo(string id)
        {
            this._ID = id;
        } /* CommonActivityPerformanceInfo */

        /// <summary>
        ///     Inizializza una nuova istanza della calsse <see cref="CommonActivityPerformanceInfo"/> ed imposta il momento
        ///     di inizio dell'attività censita.
        /// </summary>
        /// <param name="id"> Il valore che definisce l'identificativo dell'attività censita dall'oggetto. </param>
        /// <param name="startTime">
        ///     Il valore che definisce il momento di inizio dell'attività.
        /// </param>
        public CommonActivityPerformanceInfo(string id, DateTime startTime)
        {
            this._ID = id;
            this._StartTime = startTime;
        } /* CommonActivityPerformanceInfo */

        #endregion  /* Inizializzazione */

        #region Proprietà pubbliche

        /// <summary>
        ///     Ottiene un valore che indica l'identificativo dell'attività.
        /// </summary>
        public string ID
        {
            get { return this._ID; }
        } /* ID */


        /// <summary>
        ///     Ottiene o imposta un valore che indica il momento di inizio dell'attività.
        /// </summary>
        public DateTime? StartTime
        {
            get { return this._StartTime; }
            set { this._StartTime = value; }
        } /* StartTime */

        /// <summary>
        ///     Ottiene o imposta un valore che indica il momento di fine dell'attività.
        /// </summary>
        public DateTime? StopTime
        {
            get { return this._StopTime; }
            set { this._StopTime = value; }
        } /* StopTime */

        /// <summary>
        ///     Ottiene un valore che indica il tempo intercorrente nell'esecuzione dell'attività.
        ///     Per poter ottenere valori coerenti è necessario specificare <see cref="StartTime"/> e <see cref="StopTime"/>.
        /// </summary>
        public TimeSpan? Elapsed
        {
            get
            {
                if (!this._StartTime.HasValue || !this._StopTime.HasValue || this._StopTime.Value.CompareTo(this._StartTime.Value) < 0)
                {
                    return null;
                }
                else
                {
                    return this._StopTime.Value.Subtract(this.StartTime.Value);
                }
            } /* get */
        } /* Elapsed */

        /// <summary>
        ///     Ottiene un valore che indica il tempo intercorrente nell'esecuzione dell'attività in secondi.
        ///     Se non è possibile determinare il tempo restituisce <c>-1</c>.
        /// </summary>
        public double ElapsedSeconds
        {
            get
            {
                TimeSpan? element = this.Elapsed;

                return element.HasValue ? element.Value.TotalSeconds : -1;
            } /* get */
        } /* ElapsedSeconds */

        /// <summary>
        ///     Ottiene un valore che indica il tempo intercorrente nell'esecuzione dell'attività in millisecondi.
        ///     Se non è possibile determinare il tempo restituisce <c>-1</c>.
        /// </summary>
        public double ElapsedMilliseconds
        {
            get
            {
                TimeSpan? element = this.Elapsed;

                return element.HasValue ? element.Value.TotalMilliseconds : -1;
            } /* get */
        } /* ElapsedMilliseconds */

        #endregion  /* Proprietà pubbliche */
    } /* CommonActivityPerformanceInfo */
} /* Braranex.SDK.Tracing.Performance */
