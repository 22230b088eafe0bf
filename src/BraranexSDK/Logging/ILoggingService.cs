using System;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa a interface base para a classe de registro de Log.
	/// </summary>
	public interface ILoggingService : IDisposable
    {
        /// <summary>
        /// Obtém um valor indicando se o Log Debug está ou não habilitado.
        /// </summary>
        bool DebugLogEnabled { get; }

        /// <summary>
        /// Obtém um valor indicando se o Log Information está ou não habilitado.
        /// </summary>
        bool InfoLogEnabled { get; }

        /// <summary>
        /// Obtém um valor indicando se o Log Alert está ou não habilitado.
        /// </summary>
        bool AlertLogEnabled { get; }

        /// <summary>
        /// Obtém um valor indicando se o Log Error está ou não habilitado.
        /// </summary>
        bool ErrorLogEnabled { get; }

        /// <summary>
        /// Obtem um valor indicando se o Log Fatal está ou não habilitado.
        /// </summary>
        bool FatalLogEnabled { get; }
        
        /// <summary>
		/// Obtém as configurações atuais do Serviço de Log.
		/// </summary>
		LoggingServiceSettings Settings { get; }

		/// <summary>
		/// Realiza a gravação de um item de Log.
		/// </summary>
		/// <param name="log">Item de log a ser gravado</param>
		void Append(ILogItem log);

        /// <summary>
        /// Realiza a gravação de um Log de Debug.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendDebug(string msg, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log de Informação.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendInfo(string msg, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log de Alerta.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendAlert(string msg, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log de erro utilizando uma mensagem personalizada.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendError(string msg, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log de erro que possui um Exception atrelado.
        /// </summary>
        /// <param name="exception">Exception a ser gravada</param>
        void AppendError(Exception exception);

        /// <summary>
        /// Realiza a gravação de um Log de erro que posui uma mensagem personalizada e um Exception atrelado.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="exception">Exception a ser gravado</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendError(string msg, Exception exception, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log Fatal utilizando uma mensagem personalizada.
        /// </summary>
        void AppendFatal(string msg, params string[] paramsList);

        /// <summary>
        /// Realiza a gravação de um Log Fatal que possui um Exception atrelado.
        /// </summary>
        /// <param name="exception">Exception a ser gravada</param>
        void AppendFatal(Exception exception);

        /// <summary>
        /// Realiza a gravação de um Log Fatal que possui uma mensagem personalizada e um Exception atrelado.
        /// </summary>
        /// <param name="msg">Mensagem a ser gravada</param>
        /// <param name="exception">Exception a ser gravada</param>
        /// <param name="paramsList">Parâmetros de formatação para a mensagem</param>
        void AppendFatal(string msg, Exception exception, params string[] paramsList);

		/// <summary>
		/// Realiza o acoplamento de um Log Appender ao serviço de Log.
		/// </summary>
		bool AddAppender(ILogAppender appender);

		/// <summary>
		/// Realiza a descarga de todos os Logs no destino configurado do serviço de Log.
		/// </summary>
		/// <param name="flushAll">Determina se o serviço deverá realizar uma descarga completa ou parcial</param>
		void Flush(bool flushAll);

		/// <summary>
		/// Realiza remoção física dos itens de Log expirados.
		/// </summary>
		bool CleanExpiredLogs();
	}
}
