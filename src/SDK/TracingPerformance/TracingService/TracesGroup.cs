using System;

namespace Braranex.SDK.Tracing
{
    /// <summary>
    ///     Oggetto mediante cui effettuare il raggruppamento di un blocco di informazioni di tracciamento.
    /// </summary>
    public class TracesGroup
    {
        #region Members
        // Restituisce l'identificativo univoco del blocco di tracce.
        private string _ID;

        // La data e ora di creazione del gruppo di trace.
        private DateTime _CreationDate;        
        #endregion  /* Members */

        #region Proprietà
        /// <summary>
        /// L'identificativo univoco del blocco di tracce.
        /// </summary>
        public string ID
        {
            get { return this._ID; }
        } /* ID */

        /// <summary>
        ///     Data e ora di creazione di questo oggetto.
        /// </summary>
        public DateTime CreationDate
        {
            get { return this._CreationDate; }
        } /* CreationDate */
        #endregion  /* Proprietà */

        #region Costruttori

        /// <summary>
        ///     Inizializza una nuova istanza della classe <see cref="TracesGroup"/> utilizzante come
        ///     identificativo univoco il valore fornito.
        /// </summary>
        /// <param name="id">
        ///     Il valore che definisce l'identificativo univoco da utilizzare per inizializzare l'oggetto corrente.
        /// </param>
        private TracesGroup(string id)
        {
            this._ID = id;
            this._CreationDate = System.DateTime.Now;
        } /* TracesGroup */

        #endregion  /* Costruttori */

        #region Metodi statici

        /// <summary>
        ///     Genera un nuovo identificativo per un blocco di traces.
        /// </summary>
        /// <param name="prefix">
        ///     Prefisso da applicare all'ID del blocco di trace sotto la forma:<br />
        ///     <c>[PREFIX]__[GUID]</c><br />
        ///     Se omesso (<c>null O string.Empty</c>) l'ID è costituito dal solo GUID.
        /// </param>
        public static TracesGroup GetsNewTracingBlockID(string prefix)
        {
            if (prefix == null)
            {
                prefix = string.Empty;
            }

            if (prefix.Trim().Length == 0)
            {
                return new TracesGroup(string.Format("{0}", Guid.NewGuid().ToString().ToUpper()));
            }
            else
            {
                return new TracesGroup(string.Format("{0}__{1}", prefix, Guid.NewGuid().ToString().ToUpper()));
            }
        } /* GetsNewTracingBlockID */

        /// <summary>
        ///     Ottiene una nuova istanza della classe <see cref="TracesGroup"/>.
        /// </summary>
        /// <returns> Una istanza nuova de <see cref="TracesGroup"/>. </returns>
        public static TracesGroup GetsNew()
        {
            return TracesGroup.GetsNewTracingBlockID(null);
        } /* GetsNew() */

        #endregion  /* Metodi statici */
    } /* TracesGroup */
} /* Braranex.SDK.Tracing */
