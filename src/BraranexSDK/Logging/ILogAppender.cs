using System;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa um repositório de I/O de itens de log.
	/// </summary>
	public interface ILogAppender
    {
        /// <summary>
        /// Obtém o identificador do Log Appender.
        /// </summary>
        string ID { get; }

		/// <summary>
		/// Obtém um booleano indicando se o Log Apender está inicializado.
		/// </summary>
		bool Initialized { get; }

		/// <summary>
		/// Inicializa o Log Apender com uma instância de serviço de Log.
		/// </summary>
		/// <param name="loggingService">Serviço de log</param>
		/// <param name="appenderID">Identificador do Log Appender</param>
		bool Initialize(ILoggingService loggingService, string appenderID);

		/// <summary>
		/// Realiza a gravação de um item de Log.
		/// </summary>
		/// <param name="log">Item de Log a ser persistido</param>
		bool PersistLog(ILogItem log);

		/// <summary>
		/// Realiza a remoção dos itens de log expirados.
		/// </summary>
		bool ClearExpiredLogs(DateTime referenceDate);
	}
}
