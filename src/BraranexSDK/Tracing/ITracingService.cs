using System;

namespace Braranex.SDK.Tracing
{
	/// <summary>
    /// Representa a interface pública base de qualquer serviço de Rastreamento.
	/// </summary>
	public interface ITracingService : IDisposable
    {
		/// <summary>
		/// Obtém as configurações do serviço de detecção de Bugs.
		/// </summary>
		TracingServiceSettings Settings { get; }

		/// <summary>
		/// Adiciona um componente de Entrada/Saída de dados de Trace para uso no Serviço de Rastreamento.
		/// </summary>
		/// <param name="appender">Componente à ser acoplado ao serviço</param>
		bool AddAppender(ITracingAppender appender);

		/// <summary>
		/// Inicia o processo de Rastreamento de um determinado método, adicionando um item de trace para início do método.
		/// </summary>
		/// <remarks>
		/// Esse método automaticamente captura do &quot;StackTrace&quot o nome do classe e o nome do método será inserido no item de trace. Esse método é recomendado para uso no início dos métodos que estão dentro de um mesmo bloco de negócios.
		/// </remarks>
		ITraceItem TraceMethodBegin();

		/// <summary>
		/// Inicia o processo de Rastreamento de um determinado método, adicionando um item de trace para início do método, atrelando o item de trace a um agrupador espefícico.
		/// </summary>
		/// <remarks>
		/// Esse método automaticamente captura do &quot;StackTrace&quot o nome do classe e o nome do método será inserido no item de trace. Esse método é recomendado para uso no início dos métodos que estão dentro de um mesmo bloco de negócios.
		/// </remarks>
		/// <param name="traceGroup">Agrupador que o item de trace pertencerá ao ser persistido</param>
		ITraceItem TraceMethodBegin(TracesGroup traceGroup);

		/// <summary>
		/// Realiza o Rastreamento de uma determinada atividade sem mudanças de estado/contexto, criando assim um item de trace, atrelando-o a um item pai dentro de uma mesmo processo/método.
		/// </summary>
		/// <param name="message">Texto informativo da atividade</param>
		/// <param name="sourceTrace">Item de trace pai</param>
		ITraceItem Trace(string message, ITraceItem sourceTrace);

		/// <summary>
        /// Realiza o Rastreamento de uma determinada atividade sem mudanças de estado/contexto, criando assim um item de trace, atrelando-o a um item pai dentro de uma mesmo processo/método.
        /// </summary>
        /// <param name="message">Texto informativo da atividade</param>
		/// <param name="traceGroup">Agrupador que o item de trace pertencerá ao ser persistido</param>
        /// <param name="sourceTrace">Item de trace pai</param>
        ITraceItem Trace(string message, TracesGroup traceGroup, ITraceItem sourceTrace);

		/// <summary>
		/// Realiza o Rastreamento do tipo de evento &quot;ERROR&quot;, sinalizando assim que algum evento de erro ocorreu dentro do processo.
		/// </summary>
		/// <param name="message">Texto informativo da atividade</param>
		/// <param name="sourceTrace">Item de trance pai</param>
		ITraceItem TraceError(string message, ITraceItem sourceTrace);

		/// <summary>
		/// Realiza o Rastreamento do tipo de evento &quot;ERROR&quot;, capturando as exceções automaticamente e anexando as mesmas dentro de um item de trace.
		/// </summary>
		/// <param name="ex">Exceção a ser registrado</param>
		/// <param name="sourceTrace">Item de trace pai</param>
		ITraceItem TraceError(Exception ex, ITraceItem sourceTrace);

		/// <summary>
        /// Realiza o Rastreamento do tipo de evento &quot;ERROR&quot;, capturando as exceções automaticamente e anexando as mesmas dentro de um item de trace.
        /// </summary>
        /// <param name="ex">Exceção a ser registrado</param>
		/// <param name="traceGroup">Agrupador que o item de trace pertencerá ao ser persistido</param>
        /// <param name="sourceTrace">Item de trace pai</param>
        ITraceItem TraceError(Exception ex, TracesGroup traceGroup, ITraceItem sourceTrace);

		/// <summary>
        /// Realiza o processo de Rastreamento do tipo de evento &quot;GENERIC_DATA&quot;, recebendo uma informação genérica, mas indicando explicitamente o seu método/classe de origem.
        /// </summary>
		/// <param name="message">Texto informativo da atividade</param>
		/// <param name="reason">Mensagem informativa para o texto em anexo</param>
		/// <param name="rawData">Informação a ser anexada</param>
		/// <param name="dataType">Tipo do conteúdo da informação</param>
		/// <param name="sourceTrace">Item de trace pai</param>
		ITraceItem TraceData(string message, TraceAttachedDataContexts reason, string rawData, TraceRawDataTypes dataType, ITraceItem sourceTrace);

		/// <summary>
        /// Realiza o processo de Rastreamento do tipo de evento &quot;GENERIC_DATA&quot;, recebendo uma informação genérica, mas indicando explicitamente o seu método/classe de origem.
        /// </summary>
		/// <param name="message">Texto informativo da atividade</param>
		/// <param name="reason">Mensagem informativa para o texto em anexo</param>
		/// <param name="rawData">Informação a ser anexada</param>
        /// <param name="dataType">Tipo do conteúdo da informação</param>
        /// <param name="sourceTrace">Item de trace pai</param>
		/// <param name="traceGroup">Agrupador que o item de trace pertencerá ao ser persistido</param>
        ITraceItem TraceData(string message, TraceAttachedDataContexts reason, string rawData, TraceRawDataTypes dataType, TracesGroup traceGroup, ITraceItem sourceTrace);

        /// <summary>
		/// Realiza o Rastreamento de um determinado método, informando que o método terminou a sua execução, encerrando assim o ciclo de início/fim de execução.
        /// </summary>
        /// <param name="sourceTrace">Item de trace pai</param>
        ITraceItem TraceMethodEnd(ITraceItem sourceTrace);

		/// <summary>
        /// Realiza o Rastreamento de um determinado método, informando que o método terminou a sua execução, encerrando assim o ciclo de início/fim de execução.
        /// </summary>
        /// <param name="sourceTrace">Item de trace pai</param>
		/// <param name="traceGroup">Agrupador que o item de trace pertencerá ao ser persistido</param>
		ITraceItem TraceMethodEnd(TracesGroup traceGroup, ITraceItem sourceTrace);

        /// <summary>
        /// Realiza a descarga dos dados de Trace se os mesmos não foram descarregados automaticamente durante a adição de itens no processo.
        /// </summary>
        /// <param name="flushAll">Determina se a descarga será total ou parcial</param>
        void Flush(bool flushAll);
	}
}
