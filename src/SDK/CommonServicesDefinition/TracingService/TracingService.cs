using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Tracing
{
    #region Tipi

    /// <summary>
    ///     Implementa un servizio per il tracciamento dell'esecuzione di un'applicazione <c>Braranex</c> o di terze parti.
    /// </summary>
    public class TracingService : ITracingService, IDisposable
    {
        /// <summary>
        ///     Definisce i possibili valori Date/Ora di riferimento per il tracciamento.
        /// </summary>
        public enum TracesExpirationUnits
        {
            /// <summary>
            ///     Le istruzioni di tracciamento devono essere eseguite in giorni.
            /// </summary>
            Days,

            /// <summary>
            ///     Le istruzioni di tracciamento devono essere eseguite in ore.
            /// </summary>
            Hours
        } /* TracesExpirationUnits */

        #region Members

        // Valore booleano che indica se l'oggetto corrente ha eseguito o meno
        // l'operazione di rilascio delle risorse, in caso di disposizione del'istanza.
        protected bool isDisposed = false;

        // Valore booleano che indica se l'oggetto corrente sta eseguendo l'operazione
        // di rilascio delle risorse allocate o meno.
        protected bool isDisposing = false;

        // Impostazioni dell'oggetto corrente
        protected TracingServiceSettings _Settings = null;

        // Rapprseenta i vari tracer di supporto.
        protected List<ITracingAppender> appenders = new List<ITracingAppender>();

        // Conserva una coda per i singoli logs da processare.
        protected ConcurrentQueue<ITraceItem> logsCache = new ConcurrentQueue<ITraceItem>();

        // Indica se attualmente è presente allocato un thread per il dump/flush dei logs.
        protected bool flushInProgress = false;

        // Indica se attualmente è presente allocato un thread per l'archiviazione del tracciato.
        protected bool archivingInProgress = false;

        // Conserva la funzione di timer associata all'istanza in uso.
        protected System.Timers.Timer FlushTimer;

        // La stringa da utilizzare come valore sostitutivo nel dump dei log in caso nel campo Message
        // sia presente il carattere sepatore tra i campi.
        protected string replacementStringWhenEqualToFieldsSeparator;
        
        #endregion  /* Members */

        #region Proprietà pubbliche

        /// <summary>
        ///     Ottiene le impostazioni attualmente in uso dal servizio di tracciamento.
        /// </summary>
        public TracingServiceSettings Settings
        {
            get { return this._Settings; }
        } /* Settings */
        
        #endregion  /* Proprietà pubbliche */
        
        #region Costruttori

        /// <summary>
        ///     Ottiene una nuova istanza di tipo <see cref="TracingService"/> utilizzando le impostazioni di default.
        /// </summary>
        public static ITracingService GetNew()
        {
            return new TracingService(new TracingServiceSettings());
        } /* GetNew */

        /// <summary>
        ///     Ottiene una nuova istanza di tipo <see cref="TracingService"/> applicando le impostazioni fornite.
        /// </summary>
        /// <param name="settings">
        ///     Impostazioni da utilizzare nell'oggetto ritornato dalla funzione.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     Il parametro <paramref name="settings"/> non può avere valore <c>null</c>.
        /// </exception>
        public static ITracingService GetNew(TracingServiceSettings settings)
        {
            return new TracingService(settings);
        } /* GetNew */

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingService"/> class.
        /// </summary>
        /// <param name="settings">
        ///     Instance of <see cref="TracingServiceSettings"/> type that specificates
        ///     pre-settings to use for new instance.
        /// </param>
        protected TracingService(TracingServiceSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("The parameter 'settings' cannot be null");
            }

            // Copia interna delle impostazioni
            this._Settings = settings.Clone() as TracingServiceSettings;

            // Inizializza il timer per il dump dei logs in coda.
            this.FlushTimer = new System.Timers.Timer(this._Settings.LogsQueueExpiration);
            if (this._Settings.AutoFlush)
            {
                this.FlushTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.FlushTimer_Elapsed);
                this.FlushTimer.Start();
            }

            if (this._Settings.CleanModality == CleanModalities.OnInitialization)
            {
                this.ClearExpiredTraces();
            }
        } /* TracingService */

        #endregion  /* Costruttori */

        #region Metodi infrastrutturali
        /// <summary>
        /// Rilascia le risorse allocate dall'istanza corrente.
        /// </summary>
        public void Dispose()
        {
            if (this.isDisposing)
            {
                return;
            }

            if (this.isDisposed)
            {
                return;
            }

            this.isDisposing = true;
            this.FlushTimer.Stop();

            while (this.flushInProgress)
            {
                // Attende la fine del dump delle informazioni.
                System.Threading.Thread.Sleep(250);
            }

            // Dump finale delle informazioni di log
            this.Flush(true);

            if (this._Settings.CleanModality == CleanModalities.OnDispose)
            {
                this.ClearExpiredTraces();
            }

            this.logsCache = null;

            this.isDisposed = true;
            this.isDisposing = true;
        } /* Dispose */

        #endregion  /* Metodi infrastrutturali */

        #region Metodi pubblici

        /// <summary>
        ///     Adds new tracing appender to internal appenders-collection.
        /// </summary>
        /// <param name="appender">
        ///     The appender to add to internal collection.
        /// </param>
        public bool AddAppender(ITracingAppender appender)
        {
            if (appender == null)
            {
                return false;
            }

            if (!appender.Initialize(this))
            {
                return false;
            }

            this.appenders.Add(appender);

            return true;
        } /* AddAppender */

        #region TraceMethodBegin overload-set
        /// <summary>
        ///     Tracciamento di inizio chiamata ad un metodo/funzione.
        /// </summary>
        /// <returns> 
        ///     Instance of <see cref="ITraceItem"/> type describing the logged action.
        /// </returns>        
        public ITraceItem TraceMethodBegin()
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsMethodBegin(methodName, null, null);
            this.logsCache.Enqueue(result);

            return result;

        } /* TraceMethodBegin */

        /// <summary>
        ///     Tracciamento di inizio chiamata ad un metodo/funzione.
        /// </summary>
        /// <param name="traceGroup">
        ///     The <see cref="TracesGroup"/> instance describing the traces-group of which new trace-item
        ///     will to become a part.
        /// </param>
        public ITraceItem TraceMethodBegin(TracesGroup traceGroup)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsMethodBegin(methodName, traceGroup, null);
            this.logsCache.Enqueue(result);

            return result;

        } /* TraceMethodBegin */
        #endregion  /* TraceMethodBegin overload-set */

        #region Trace overload-set
        /// <summary>
        /// Trace a string
        /// </summary>
        /// <param name="message">message to add to Tracing log file</param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>
        public ITraceItem Trace(string message, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsUnknown(methodName, null, message, sourceTrace);
            this.logsCache.Enqueue(result);

            return result;
        } /* Trace */

        /// <summary>
        ///     Trace a string
        /// </summary>
        /// <param name="message">
        ///     Message to add to trace-file.
        /// </param>
        /// <param name="traceGroup">
        ///     The <see cref="TracesGroup"/> instance that describes the trace-block on wich current trace-item should be
        ///     added on.
        /// </param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>
        public ITraceItem Trace(string message, TracesGroup traceGroup, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsUnknown(methodName, traceGroup, message, sourceTrace);
            this.logsCache.Enqueue(result);

            return result;
        } /* Trace */

        #endregion  /* Trace overload-set */

        #region TraceError overload-set
        /// <summary>
        /// Trace an exception
        /// </summary>
        /// <param name="message">message to add to Tracing log file</param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>        
        public ITraceItem TraceError(string message, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsError(methodName, null, message, sourceTrace, null, TraceAttachedDataContexts.None);
            this.logsCache.Enqueue(result);
            return result;
        } /* TraceError */

        /// <summary>
        /// Trace an exception
        /// </summary>
        /// <param name="ex">exception to Trace</param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>        
        public ITraceItem TraceError(Exception ex, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsError(methodName, null, ex.Message, sourceTrace, ex.ToString(), TraceAttachedDataContexts.Error);
            this.logsCache.Enqueue(result);
            return result;
        } /* TraceError */

        /// <summary>
        /// Add an exception to Tracing log file
        /// </summary>
        /// <param name="ex">exception to trace</param>
        /// <param name="traceGroup">
        ///     The <see cref="TracesGroup"/> instance that describes the trace-block on wich current trace-item should be
        ///     added on.
        /// </param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>        
        public ITraceItem TraceError(Exception ex, TracesGroup traceGroup, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsError(methodName, traceGroup, ex.Message, sourceTrace, ex.ToString(), TraceAttachedDataContexts.Error);
            this.logsCache.Enqueue(result);
            return result;
        } /* TraceError */

        #endregion  /* TraceError overload-set */

        #region TraceData overload-set
        /// <summary>
        /// Traces raw data information
        /// </summary>
        /// <param name="message">messages to log to Tracing log file</param>
        /// <param name="reason">reason of data trace</param>
        /// <param name="rawData">raw data instance</param>
        /// <param name="dataType">type of raw data to trace</param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>        
        public ITraceItem TraceData(string message, TraceAttachedDataContexts reason, string rawData, TraceRawDataTypes dataType, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsData(methodName, null, message, sourceTrace, rawData, dataType, reason);
            this.logsCache.Enqueue(result);
            return result;
        } /* TraceData */
        

        /// <summary>
        /// Traces raw data information
        /// </summary>
        /// <param name="message">message to trace to Tracing log file</param>
        /// <param name="reason">reason of data trace</param>
        /// <param name="rawData">Raw data instance</param>
        /// <param name="dataType">Type of raw data to trace</param>
        /// <param name="traceGroup">
        ///     The <see cref="TracesGroup"/> instance that describes the trace-block on wich current trace-item should be
        ///     added on.
        /// </param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the parent item that originated the
        ///     current one.
        /// </param>        
        public ITraceItem TraceData(string message, TraceAttachedDataContexts reason, string rawData, TraceRawDataTypes dataType, TracesGroup traceGroup, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);
            
            ITraceItem result = TraceItem.GetNewAsData(methodName, traceGroup, message, sourceTrace, rawData, dataType, reason);
            this.logsCache.Enqueue(result);
            return result;
        } /* TraceData */

        #endregion  /* TraceData overload-set */

        #region TraceMethodEnd overload-set
        /// <summary>
        /// Traces method exit
        /// </summary>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the trace-item originated the calling of method
        ///     to which current is the end.
        /// </param>        
        public ITraceItem TraceMethodEnd(ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);
            
            ITraceItem result = TraceItem.GetNewAsMethodEnd(methodName, null, sourceTrace, null);
            this.logsCache.Enqueue(result);

            return result;
        } /* TraceMethodEnd */

        /// <summary>
        /// Traces method exit
        /// </summary>
        /// <param name="traceGroup">
        ///     The <see cref="TracesGroup"/> instance that describes the trace-block on wich current trace-item should be
        ///     added on.
        /// </param>
        /// <param name="sourceTrace">
        ///     The <see cref="ITraceItem"/> instance describing the trace-item originated the calling of method
        ///     to which current is the end.
        /// </param>        
        public ITraceItem TraceMethodEnd(TracesGroup traceGroup, ITraceItem sourceTrace)
        {
            string methodName = this.GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod(), true);

            ITraceItem result = TraceItem.GetNewAsMethodEnd(methodName, traceGroup, sourceTrace, null);
            this.logsCache.Enqueue(result);

            return result;
        } /* TraceMethodEnd */

        #endregion  /* TraceMethodEnd overload-set */

        /// <summary>
        ///     Effettua il dump fisico delle informazioni indirizzate al servizio di tracciamento.
        /// </summary>
        /// <param name="flushAll">
        ///     Se impostato su <c>true</c> effettua il dunp di tutti i log presenti in coda.
        ///     Se impostato su <c>false</c> effettua il flush del numero specificato nella proprietà
        ///     <see cref="TracingServiceSettings.MaxDequeuedLogPerFlush"/>.
        /// </param>
        public void Flush(bool flushAll)
        {
            if (this.flushInProgress || this.logsCache == null || this.logsCache.Count == 0)
            {
                return;
            }

            this.flushInProgress = true;
            {
                try
                {
                    int flushedItems = 0;
                    while (!(this.logsCache.Count <= 0) && (flushAll || flushedItems < this._Settings.MaxDequeuedLogPerFlush))
                    {
                        ITraceItem currentLogItem;
                        if (this.logsCache.TryDequeue(out currentLogItem))
                        {
                            // Notifica il log attraverso ogni appender
                            foreach (ITracingAppender appender in this.appenders)
                            {
                                appender.PersistTrace(currentLogItem);
                            }

                            flushedItems++;
                        }
                    }
                }
                finally
                {
                    this.flushInProgress = false;
                }
            }
        } /* Flush */

        /// <summary>
        ///     Effettua la pulizia dei trace non più attuali ed eventualmente ancora preenti dai relativi tracer.
        /// </summary>
        /// <returns>
        ///     Restituisce <c>true</c> se l'operazione di pulizia è stata eseguita correttamente.
        ///     In alternativa restituisce <c>false</c>.
        /// </returns>
        public bool ClearExpiredTraces()
        {
            // Conserva la data di riferimento, a partire dalla quale vanno eliminati tutti i log creatio non successivamente a questa data.
            DateTime maxLifeDate;
            maxLifeDate = DateTime.Now;

            try
            {
                foreach (var appender in this.appenders)
                {
                    appender.ClearExpiredTraces(maxLifeDate);
                }
                return true;
            }
            catch
            {
                return false;   
            }            
        } /* ClearExpiredTraces */

        #endregion  /* Metodi pubblici */

        #region Metodi di supporto - Privati

        /// <summary>
        ///     Tenta di analizzare e di preparare il testo fornito mediante il parametro <paramref name="rawData"/>
        ///     per una più agevole consultazione del tracciato relativo.
        /// </summary>
        /// <param name="rawData"> Il testo da analizzate e da preparare.</param>
        /// <param name="rawDataType">
        ///     Il tipo del testo da analizzare e da preparare.<br />
        ///     Per determinare se il testo è o meno ben formato è necessario specificare un valore diverso da
        ///     <see cref="TraceRawDataTypes.Unknown"/> in questo parametro.
        /// </param>
        /// <returns>
        ///     Restituisce una versione preparata del contenuto del parametro <paramref name="rawData"/> se possibile.
        ///     In caso di errore restituisce il testo non modificato.
        /// </returns>
        protected string TryParseRawData(string rawData, TraceRawDataTypes rawDataType)
        {
            try
            {
                switch (rawDataType)
                {
                    case TraceRawDataTypes.Xml:
                        if (rawData != null && rawData.Length > 0)
                        {
                            XmlReaderSettings readerSettings = new XmlReaderSettings();
                            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                            readerSettings.XmlResolver = null;

                            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(rawData), readerSettings))
                            {
                                rawData = XDocument.Load(reader).ToString();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // In questa sede ignora errori.
            }

            return rawData;
        } /* TryParseRawData */

        /// <summary>
        /// Effettua una ricerca iterativa dell'intero stack alla ricerca del nome del metodo precedente rispetto al
        /// metodo rappresentato dall'indire fornito mediante il tipo <see cref="MethodBase"/>.
        /// </summary>
        /// <param name="currentMethod">Il metodo da analizzare.</param>
        /// <returns>Le informazioni relative al metodo precedente su forma testuale (basta <c>ToString()</c> per ottenerle).</returns>
        /// <remarks>
        ///     L'informazione riguardante il metodo corrente viene esclusa dalla ricerca sulla base dello stack di chiamate, in quanto
        ///     non rappresenta un'informazione utile nella gestione dei log.
        /// </remarks>
        protected string GetPreviousMethodName(MethodBase currentMethod)
        {
            return this.GetPreviousMethodName(currentMethod, true);
        } /* GetPreviousMethodName */

        /// <summary>
        /// Effettua una ricerca iterativa dell'intero stack alla ricerca del nome del metodo precedente rispetto al
        /// metodo rappresentato dall'indire fornito mediante il tipo <see cref="MethodBase"/>.
        /// </summary>
        /// <param name="currentMethod">Il metodo da analizzare.</param>
        /// <param name="includeThreadInfo">
        ///     Se impostato su <c>true</c> aggiunge le informazioni relative all'esecuzione su thread.
        /// </param>
        /// <returns>Le informazioni relative al metodo precedente su forma testuale (basta <c>ToString()</c> per ottenerle).</returns>
        /// <remarks>
        ///     L'informazione riguardante il metodo corrente viene esclusa dalla ricerca sulla base dello stack di chiamate, in quanto
        ///     non rappresenta un'informazione utile nella gestione dei trace.
        /// </remarks>
        protected string GetPreviousMethodName(MethodBase currentMethod, bool includeThreadInfo)
        {
            string result = string.Empty;

            try
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);

                for (int i = 0; i <= st.FrameCount - 1; i++)
                {
                    System.Diagnostics.StackFrame sF = st.GetFrame(i);
                    MethodBase mb = sF.GetMethod();

                    if (object.ReferenceEquals(mb, currentMethod))
                    {
                        // Se l'istruzione corrente è current allora imposta come risultato la chiamata precedente ad essa.
                        if (i + 1 > st.FrameCount)
                        {
                            break;
                        }

                        System.Diagnostics.StackFrame sFPrevious = st.GetFrame(i + 1);
                        MethodBase mbPrevious = sFPrevious.GetMethod();

                        if (includeThreadInfo)
                        {
                            result = string.Format("{0}.{1} [DOMAIN: {2} / THREAD: {3}]", mbPrevious.ReflectedType.ToString(), mbPrevious.Name,
                                AppDomain.CurrentDomain.Id.ToString(), System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                        }
                        else
                        {
                            result = string.Format("{0}.{1}", mbPrevious.ReflectedType.ToString(), mbPrevious.Name);
                        }                        

                        break;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }

            return result;
        } /* GetPreviousMethodName */

        #endregion  /* Metodi di supporto - Privati */

        #region Assistenti per eventi

        /// <summary>
        /// Assistente per la gestione dell'evento <see cref="System.Timers.Timer.Elapsed"/> del timer avvenuto alla scadenza
        /// dell'intervallo di tempo <see cref="TracingServiceSettings.LogsQueueExpiration"/>.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void FlushTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            this.Flush(false);
        } /* FlushTimer_Elapsed */
        #endregion  /* Assistenti per eventi */

    } /* TracingService */
    #endregion  /* Tipi */

    #region Impostazioni
    /// <summary>
    ///     Conserva le impostazioni utilizzate dai servizi di tracciamento <c>Braranex SDK</c>.
    /// </summary>
    [Serializable]
    public class TracingServiceSettings : ICloneable
    {
        #region Constants

        internal const string DEFAULT__TRACE_DATE_FORMAT = @"yyyy\-MM\-dd";
        internal const string DEFAULT__TRACE_TIME_FORMAT = @"HH\:mm\:ss\.fff";
        internal const int DEFAULT__TRACES_EXPIRATION = 15;
        internal const TracingService.TracesExpirationUnits DEFAULT_TRACES_FILES_LIFE_LENGTH_UNIT = TracingService.TracesExpirationUnits.Days;
        internal const int DEFAULT__DEQUEUED_TRACES_PER_FLUSH = 1000;
        internal const int DEFAULT__TRACING_QUEUE_EXPIRATION = 1000;

        #endregion  /* Constants */

        #region Members

        // Indica se la cache per l'accodamento dei logs è o meno disabilitata.
        protected bool _DisableCache = false; // Default: non disabilitata

        // Indica il numero di logs massimi da elaborare nel corso di un singolo evento di flush.
        protected int _MaxDequeuedTracesPerFlush = DEFAULT__DEQUEUED_TRACES_PER_FLUSH; // Default 1000

        // Indica se il flush dei logs cached debba avvenire o meno automaticamente.
        protected bool _AutoFlush = true; // Default AutoFlush: true

        // Indica il formato utilizzato per la data nel trace-file.
        protected string _LogDateFormat = DEFAULT__TRACE_DATE_FORMAT; // Default: yyyy-MM-dd

        // Indica il formato utilizzato per l'ora nel trace-file.
        protected string _LogTimeFormat = DEFAULT__TRACE_TIME_FORMAT; // Default: HH:mm:ss.fff

        // Conserva il valore che specifica la durata-contatore del tracciato.
        protected int _TracesExpirationTime = DEFAULT__TRACES_EXPIRATION;

        // In alternativa alla scelta di default in termini di giorni, permette
        // ...un più preciso dettaglio per la pulizia dei logs meno recenti.
        protected int _TracesExpirationTimeInHours = DEFAULT__TRACES_EXPIRATION * 24;

        // Conserva l'unità di misura da applicare al conteggio qualora si scelga la modalità
        // ...per l'archiviazione dei logs basata sul trenscorrimento del tempo.
        protected TracingService.TracesExpirationUnits _TracesExpirationTimeUnit = DEFAULT_TRACES_FILES_LIFE_LENGTH_UNIT;

        // Conserva la modalità in cui effettuare la pulizia dei trace.
        protected CleanModalities _CleanModality = CleanModalities.OnDispose;

        // Numero di logs che dovranno essere scritti per evento di flush su disco.
        protected int _DequeuedLogsPerFlush = DEFAULT__DEQUEUED_TRACES_PER_FLUSH;

        // Indica dopo quanto tempo (in ms) lanciare il flush automatico dei logs accodati ma non processati.
        protected int _LogsQueueExpiration = DEFAULT__TRACING_QUEUE_EXPIRATION;

        // Stringa da utilizzare come valore sostitutivo in caso durante il dump dei log il campo Message
        // contenga il carattere sepatore tra i campi.
        protected string _ReplacementStringWhenEqualToFieldsSeparator = null;
        #endregion  /* Members */

        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="TracingServiceSettings"/> utilizzando le
        /// impostazioni di default.
        /// </summary>
        public TracingServiceSettings()
        {
        } /* TracingServiceSettings */
        
        #endregion Costruttori

        #region Proprietà

        /// <summary>
        ///     Imposta o restituisce il valore di sostituzione se il singoli campi di un trace-item contengano al
        ///     loro interno il carattere applicato per separare i valori.
        /// </summary>
        public string ReplacementStringWhenEqualToFieldsSeparator
        {
            get { return this._ReplacementStringWhenEqualToFieldsSeparator;  }
            set { this._ReplacementStringWhenEqualToFieldsSeparator = value;  }
        } /* ReplacementStringWhenEqualToFieldsSeparator */

        /// <summary>
        ///     Restituisce o imposta il formato da applicare durante dump delle date all'interno dell'oggetto
        ///     di log.
        /// </summary>
        public string LogDateFormat
        {
            get { return this._LogDateFormat; }
            set { this._LogDateFormat = value; }
        } /* LogDateFormat */

        /// <summary>
        ///     Restituisce o imposta il formato da applicare durante dump dell'orario all'interno dell'oggetto
        ///     di log.
        /// </summary>
        public string LogTimeFormat
        {
            get { return this._LogTimeFormat; }
            set { this._LogTimeFormat = value; }
        } /* LogTimeFormat */

        /// <summary>
        /// Durata 'contatore' degli elementi di tracciamento.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> è impostato su un valore inferiore a <c>1</c> o superiore a <c>9999</c>.
        /// </exception>
        /// <exception cref="Exception">
        /// <see cref="TracesFilesLifeLengthUnit"/> è impostato su un'unità di misura di tempo non supportata.
        /// </exception>
        public int TracesExpirationTime
        {
            get { return this._TracesExpirationTime; }
            set
            {
                if (value < 1 || value > 9999)
                {
                    throw new ArgumentException("Value must be included between 1 and 9999");
                }

                this._TracesExpirationTime = value;

                switch (this._TracesExpirationTimeUnit)
                {
                    case TracingService.TracesExpirationUnits.Days:
                        this._TracesExpirationTimeInHours = this._TracesExpirationTime * 24;
                        break;

                    case TracingService.TracesExpirationUnits.Hours:
                        this._TracesExpirationTimeInHours = this._TracesExpirationTime;
                        break;

                    default:
                        throw new Exception("Unità di durata dei file di tracciamento non supportata");
                } /* switch (this._TracesExpirationTimeUnit) */
            }
        } /* TracesExpirationTime */

        /// <summary>
        ///     Restituisce un valore che indica la lunghezza in ore dell'unità di misura temporale eventualmente
        ///     impostata per il tracciato.
        /// </summary>
        public int TracesFilesLifeLengthInHours
        {
            get { return this._TracesExpirationTimeInHours; }
        } /* TracesFilesLifeLengthInHours */

        /// <summary>
        /// Unità di misura applicata per determinare il 'buffer' di sicurezza della durata dei trace.
        /// </summary>
        /// <exception cref="Exception">
        /// <see cref="TracesFilesLifeLengthUnit"/> è impostato su un'unità di misura di tempo non supportata.
        /// </exception>
        public TracingService.TracesExpirationUnits TracesFilesLifeLengthUnit
        {
            get { return this._TracesExpirationTimeUnit; }
            set
            {
                // Imposta l'unità di misura
                this._TracesExpirationTimeUnit = value;
                
                // Adegua in termini di unità di misura il numero di giorni-trace-file rappresentato dalla precedente.
                switch (this._TracesExpirationTimeUnit)
                {
                    case TracingService.TracesExpirationUnits.Days:
                        this._TracesExpirationTimeInHours = this._TracesExpirationTime * 24;
                        break;

                    case TracingService.TracesExpirationUnits.Hours:
                        this._TracesExpirationTimeInHours = this._TracesExpirationTime;
                        break;

                    default:
                        throw new Exception("Unità di durata dei file di tracciamento non supportata");
                } /* switch (this._TracesExpirationTimeUnit) */
            }
        } /* TracesFilesLifeLengthUnit */

        /// <summary>
        /// Restituisce o imposta l'operazione di tracciamento che dovrà essere effettuata per la pulizia automatica dei 'vecchi' trace.
        /// </summary>
        public CleanModalities CleanModality
        {
            get { return this._CleanModality; }
            set { this._CleanModality = value; }
        } /* CleanModality */


        /// <summary>
        /// Numero di logs che dovranno essere elaborati alla volta dal timer di flush quando scatta il tempo impostato per il
        /// flush automatico. Per poter elaborare tutti i logs accumulati in una istruzione occorre utilizzare il metodo <see cref="ITracingService.Flush(bool)"/>.
        /// </summary>
        public int MaxDequeuedLogPerFlush
        {
            get { return this._MaxDequeuedTracesPerFlush; }
            set { this._MaxDequeuedTracesPerFlush = value; }
        } /* MaxDequeuedLogPerFlush */

        /// <summary>
        /// Restituisce o imposta un valore che indica se il flush automatico debba o meno avvenire in automatico.
        /// </summary>
        public bool AutoFlush
        {
            get { return this._AutoFlush; }
            set { this._AutoFlush = value; }
        } /* AutoFlush */

        /// <summary>
        ///     Restituisce o imposta un valore che indica se la cache di accodamento dei log debba essere o meno disabilitata.
        /// </summary>
        public bool DoNotUseQueue
        {
            get { return this._DisableCache; }
            set { this._DisableCache = value; }
        } /* DoNotUseQueue */

        /// <summary>
        ///     Numero di logs da scrivere per flush.
        /// </summary>
        /// <exception cref="ArgumentException">
        ///     Il valore della proprietà è inferiore ad <c>1</c>.
        /// </exception>
        public int DequeuedLogsPerFlush
        {
            get { return this._DequeuedLogsPerFlush; }
            set 
            {
                if (value < 1)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 1");
                }
                this._DequeuedLogsPerFlush = value;
            } /* set */
        } /* DequeuedLogsPerFlush */

        /// <summary>
        ///     Restituisce o imposta un valore che indica il tempo, espresso in millisecondi,
        ///     dopo il quale il servizio di tracciamento deve eseguire un'operazione di dump-log.<br />
        ///     Releativamente a questo valore possono risultare rilevanti le impostazioni
        ///     <see cref="MaxDequeuedLogPerFlush"/> e <see cref="AutoFlush"/>.
        /// </summary>
        public int LogsQueueExpiration
        {
            get { return this._LogsQueueExpiration; }
            set
            {
                if (value < 100)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 100");
                }
                this._LogsQueueExpiration = value;
            } /* set */
        } /* LogsQueueExpiration */

        #endregion /* Proprietà */

        #region Metodi

        /// <summary>
        /// Effettua una copia dell'istanza corrente e la restituisce.
        /// </summary>
        /// <returns>Una copia dell'oggetto corrente.</returns>
        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        } /* Clone */

        #endregion Metodi

    } /* TracingServiceSettings */
    #endregion  /* Impostazioni */
} /* Braranex.SDK.Tracing */
