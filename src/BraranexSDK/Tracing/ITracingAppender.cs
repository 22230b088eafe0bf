using System;

namespace Braranex.SDK.Tracing
{
	/// <summary>
    /// Representa um componente de entrada/saída para dados de item de trace.
	/// </summary>
	public interface ITracingAppender
    {
		/// <summary>
		/// Obtém um valor indicando se o Trace Appender foi ou não inicializado.
		/// </summary>
		bool Initialized { get;  }

		/// <summary>
		/// Inicializa o Trace Appender com uma instância de serviço de Tracing.
		/// </summary>
		/// <param name="parentTracingService">Serviço de tracing já instanciado</param>
        bool Initialize(ITracingService parentTracingService);

		/// <summary>
		/// Realiza o processo de gravação de um item/conjunto de item de Trace.
		/// </summary>
		/// <param name="trace">Item de Trace à ser persistido</param>
		bool PersistTrace(ITraceItem trace);

		/// <summary>
		/// Realiza o processo de apagar os itens de Trace expirados.
		/// </summary>
		bool ClearExpiredTraces(DateTime referenceDate);
	}
}
