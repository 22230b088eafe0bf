using System;

namespace Braranex.SDK.Tracing
{
    /// <summary>
    ///     Oggetto che rappresenta una singola informazione di trace.
    /// </summary>
    public class TraceItem : ITraceItem
    {
        #region Members
        // La tipologia di tracciato.
        private TraceTypes _TraceType;

        // El'dentificativo univoco del singolo trace.
        private string _ID;

        // La data e l'ora della creazione del trace.
        private DateTime _Date;

        // Il contesto di creazione del trace.
        private TracesGroup _TraceGroup;

        // Riferimento padre dell'evento di trace corrente.
        private ITraceItem _SourceTrace = null;

        // L'evento di tracciatura.
        private string _ContextData;

        // Il contenuto dei dati del tracciamento in forma testuale.
        private string _Message;

        // Eventuali dati raw (NO text) attribuiti all'evento di trace.
        private string _AttachedData;

        // Il tipo dei dati presenti nel membro privato '_AttachedData'.
        private TraceRawDataTypes _AttachedDataType;

        // Il contesto di utilizzio dei dati raw attribuiti all'evento di trace.
        private TraceAttachedDataContexts _AttachedDataContext;
        #endregion  /* Members */

        #region Proprietà

        // L'identificativo della tipologia di tracciamento.
        public TraceTypes TraceType
        {
            get { return this._TraceType; }
        } /* TraceType */

        // L'identificativo univoco dell'evento di presenza sul tracciato.
        public string ID
        {
            get { return this._ID; }
        } /* ID */

        // Restituisce la data dell'evento di tracciatura.
        public DateTime Date
        {
            get { return this._Date; }
        } /* Date */

        // Restituisce il riferimento all'area di tracciatura.
        public string ContextData
        {
            get { return this._ContextData; }
        } /* ContextData */

        // Restituisce le informazioni relative all'istanza padre.
        public ITraceItem SourceTrace
        {
            get { return this._SourceTrace; }
        } /* SourceTrace */

        // Restituisce le informazioni relative al blocco di trace.
        public TracesGroup TraceGroup
        {
            get { return this._TraceGroup; }
        } /* TraceGroup */

        // L'evento in formato testuale da tracciare.
        public string Message
        {
            get { return this._Message; }
        } /* Message */

        // Il contenuto del dato raw associato all'evento di tracciatura per semplificare
        // ...la lettura dei log-file.
        public string AttachedData
        {
            get { return this._AttachedData; }
        } /* AttachedData */

        // IL contesto di utilizzo del dato raw associato all'evento di tracciatura.
        public TraceAttachedDataContexts AttachedDataContext
        {
            get { return this._AttachedDataContext; }
        } /* AttachedDataContext */
        #endregion  /* Proprietà */

        #region Costruttori

        /// <summary>
        ///     Inizializza una nuova istanza delal classe <see cref="TraceItem"/> che rappresenta l'evento di trace
        ///     relativo all'inzio di una chiamata a metodo/funzione.
        /// </summary>
        /// <param name="contextData">
        ///     Well an unique identifier which is the name of method that is logging or any user defined context identifier.
        ///     Mandatory.
        /// </param>
        /// <param name="group">
        ///     The block to which should be added the item of log.
        /// </param>
        /// <param name="message">
        ///     The information to log.
        /// </param>
        public static TraceItem GetNewAsMethodBegin(string contextData, TracesGroup group, string message)
        {
            return new TraceItem(
                TraceTypes.MethodBegin,
                DateTime.Now,
                System.Guid.NewGuid().ToString(), // Oggetto di tipo 'Guid', convertito in stringa
                contextData,
                group,
                null,
                message,
                null,
                TraceRawDataTypes.Unknown,
                TraceAttachedDataContexts.None);
        } /* GetNewAsMethodBegin */

        /// <summary>
        ///     Inizializza una nuova istanza delal classe <see cref="TraceItem"/> che rappresenta l'evento di trace
        ///     relativo alla fine di una chiamata a metodo/funzione X.
        /// </summary>
        /// <param name="contextData">
        ///     Rappresenta l'area di traccia, spesso corrispondente al nome del metodo a cui lo stesso si riferisce.
        /// </param>
        /// <param name="group">
        ///     Il blocco di trace a cui assegnare il record.
        /// </param>
        /// <param name="sourceTrace">
        ///     Rappresenta il riferimento padre del trace corrente, ovvero l'evento di trace che ha causato la
        ///     scrittura dell'evento corrente (se specificato).
        /// </param>
        /// <param name="message">
        ///     Le informazioni da tracciare.
        /// </param>
        public static TraceItem GetNewAsMethodEnd(string contextData, TracesGroup group, ITraceItem sourceTrace, string message)
        {
            return new TraceItem(
                TraceTypes.MethodEnd,
                DateTime.Now,
                null,
                contextData,
                group,
                sourceTrace,
                message,
                null,
                TraceRawDataTypes.Unknown,
                TraceAttachedDataContexts.None);
        } /* GetNewAsMethodEnd */

        /// <summary>
        ///     Inizializza una nuova istanza delal classe <see cref="TraceItem"/> che rappresenta l'evento di trace
        ///     relativo ad un errore.
        /// </summary>
        /// <param name="contextData">
        ///     Rappresenta l'area di traccia, spesso corrispondente al nome del metodo a cui lo stesso si riferisce.
        /// </param>
        /// <param name="message">
        ///     Messaggio di errore da tracciare.
        /// </param>
        /// <param name="sourceTrace">
        ///     Rappresenta il riferimento padre del trace corrente, ovvero l'evento di trace che ha causato la
        ///     scrittura dell'evento corrente (se specificato).
        /// </param>
        /// <param name="attachedData"></param>
        /// <param name="attachedDataContext"></param>
        public static TraceItem GetNewAsError(string contextData, TracesGroup group, string message, ITraceItem sourceTrace, string attachedData, TraceAttachedDataContexts attachedDataContext)
        {
            return new TraceItem(
                TraceTypes.Error,
                DateTime.Now,
                null,
                contextData,
                group,
                sourceTrace,
                message,
                attachedData,
                TraceRawDataTypes.Text,
                attachedDataContext);
        } /* GetNewAsError */

        /// <summary>
        ///     Inizializza una nuova istanza della classe <see cref="TraceItem"/> che rappresenta un evento di trace
        ///     relativo ad un'operazione non prevista/gestita dall'ordine corrente di tipologia di tracciamento.
        /// </summary>
        /// <param name="contextData">
        ///     Rappresenta l'area di traccia, spesso corrispondente al nome del metodo a cui lo stesso si riferisce.
        /// </param>
        /// <param name="message">
        ///     Le informazioni da tracciare.
        /// </param>        
        /// <param name="sourceTrace">
        ///     Rappresenta il riferimento padre del trace corrente, ovvero l'evento di trace che ha causato la
        ///     scrittura dell'evento corrente (se specificato).
        /// </param>
        public static TraceItem GetNewAsUnknown(string contextData, TracesGroup group, string message, ITraceItem sourceTrace)
        {
            return new TraceItem(
                TraceTypes.Unknown,
                DateTime.Now,
                null,
                contextData,
                group,
                sourceTrace,
                message,
                null,
                TraceRawDataTypes.Unknown,
                TraceAttachedDataContexts.None);
        } /* GetNewAsUnknown */

        /// <summary>
        ///     Inizializza una nuova istanza della classe <see cref="TraceItem"/> che rappresenta un evento di trace
        ///     relativo all'emissione dei dati relativi alla propria stessa istanza.
        /// </summary>
        /// <param name="contextData">
        ///     Rappresenta l'area di traccia, spesso corrispondente al nome del metodo a cui lo stesso si riferisce.
        /// </param>
        /// <param name="message">
        ///     Le informazioni da tracciare.
        /// </param>        
        /// <param name="sourceTrace">
        ///     Rappresenta il riferimento padre del trace corrente, ovvero l'evento di trace che ha causato la
        ///     scrittura dell'evento corrente (se specificato).
        /// </param>
        /// <param name="attachedData">Le informazioni da trattare per l'emissione.</param>
        /// <param name="attachedDataType">
        ///     Il tipo delle informazioni da trattare per l'emissione.
        /// </param>
        public static TraceItem GetNewAsData(string contextData, TracesGroup group, string message, ITraceItem sourceTrace, string attachedData, TraceRawDataTypes attachedDataType, TraceAttachedDataContexts attachedDataContext)
        {
            return new TraceItem(
                TraceTypes.Data,
                DateTime.Now,
                null,
                contextData,
                group,
                sourceTrace,
                message,
                attachedData,
                attachedDataType,
                attachedDataContext);
        } /* GetNewAsData */

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="TraceItem"/> fornendo le informazioni necessarie.
        /// </summary>
        /// <param name="traceType">Il tipo di Traciamento.</param>
        /// <param name="contextData">
        ///     Well an unique identifier which is the name of method that is logging or any user defined context identifier.
        /// </param>
        /// <param name="group">
        ///     The tracing-block to which should be added the item of tracing.
        /// </param>
        /// <param name="message">
        ///     The information to log.
        /// </param>
        protected TraceItem(TraceTypes traceType, DateTime traceDate, string id, string contextData, TracesGroup group, ITraceItem sourceTrace, string message, string attachedData, TraceRawDataTypes attachedDataType, TraceAttachedDataContexts attachedDataContext)
        {
            this._Date = traceDate;
            this._ID = id;
            this._TraceType = traceType;
            this._ContextData = contextData;
            this._TraceGroup = group;
            this._SourceTrace = sourceTrace;
            this._Message = message;
            this._AttachedData = attachedData;
            this._AttachedDataContext = attachedDataContext;
            this._AttachedDataType = attachedDataType;
        } /* TraceItem */
        #endregion  /* Costruttori */

        #region Metodi

        /// <summary>
        ///     Ottiene il tempo trascorso tra l'istanza corrente ed il <see cref="TracesGroup"/> a cui lo stesso
        ///     apparitene tramite la proprietà <see cref="TraceGroup"/>.
        /// </summary>
        /// <returns>
        ///     Il tempo trascorso tra l'istanza corrente ed il <see cref="TracesGroup"/> a cui lo stesso
        ///     apparitene tramite la proprietà <see cref="TraceGroup"/>.
        /// </returns>
        public Nullable<TimeSpan> GetElapsedTimeFromTraceGroupCreation()
        {
            if (this._TraceGroup == null)
            {
                return null;
            }
            
            return this._Date.Subtract(this._TraceGroup.CreationDate);
        } /* GetElapsedTimeFromTraceGroupCreation */

        /// <summary>
        ///     Ottiene il tempo trascorso tra l'istanza corrente e l'istanza di tipo <see cref="ITraceItem" /> relativo al
        ///     trace el quale è presente il formimento identificativo sorgente tramite la proprietà <see cref="SourceTrace"/>.
        /// </summary>
        /// <returns>
        ///     Il tempo trascorso tra l'istanza corrente e l'istanza di tipo <see cref="ITraceItem" /> relativo al
        ///     trace el quale è presente il formimento identificativo sorgente tramite la proprietà <see cref="SourceTrace"/>.
        /// </returns>
        public Nullable<TimeSpan> GetElapsedTimeFromTraceSourceCreation()
        {
            if (this._SourceTrace == null)
            {
                return null;
            }

            return this._Date.Subtract(this._SourceTrace.Date);
        } /* GetElapsedTimeFromTraceSourceCreation */

        #endregion  /* Metodi */
    } /* TraceItem */

} /* Braranex.SDK.Tracing */
