using System;

namespace Braranex.SDK.Tracing
{
    /// <summary>
    /// Representa os itens de trace utilizados pela ferramenta de tracing proprietária da BraranexSDK.
    /// </summary>
    public interface ITraceItem
    {
        /// <summary>
        /// Obtém um item contendo a informação que foi anexada ao item de trace.
        /// </summary>
        string AttachedData { get; }

        /// <summary>
        /// Obtém um item que descreve o contexto do que foi anexado.
        /// </summary>
        TraceAttachedDataContexts AttachedDataContext { get; }

        /// <summary>
        /// Obtém o nome completo do método e os parâmetros atrelados.
        /// </summary>
        string ContextData { get; }

        /// <summary>
        /// Obtém a data de criação do item de trace.
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// Obtém o identificador único do item de trace.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Obtém a mensagem original do item de trace.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Obtém o item base para este item de trace.
        /// </summary>
        ITraceItem SourceTrace { get; }

        /// <summary>
        /// Obtém um item contendo o tipo de agrupamento de tracing.
        /// </summary>
        TracesGroup TraceGroup { get; }

        /// <summary>
        /// Obtém o tipo do item de trace.
        /// </summary>
        TraceTypes TraceType { get; }

		/// <summary>
		/// Retorna o tempo decorrido do momento da criação do item de trace pai até então.
		/// </summary>
		TimeSpan? GetElapsedTimeFromTraceGroupCreation();

		/// <summary>
		/// Retorna o tempo decorrido do momento de criação do item de trance atual até então.
		/// </summary>
		TimeSpan? GetElapsedTimeFromTraceSourceCreation();
    }
}
