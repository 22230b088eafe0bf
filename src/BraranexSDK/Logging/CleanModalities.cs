namespace Braranex.SDK.Logging
{
	/// <summary>
    /// Representa os tipos de execução da rotina de limpeza de itens de Log.
	/// </summary>
	public enum CleanModalities
	{
        /// <summary>
        /// Define a limpeza de itens de log para ser executada manualmente.
        /// </summary>
        Manually,

        /// <summary>
        /// Define a limpeza de itens de Log para ser executada quando o processamento for finalizado (somente quandoo estiver executando no modelo 64 bits).
        /// </summary>
        OnDispose,

        /// <summary>
        /// Define a limpeza de itens de Log para ser executada em um intervalo predefinido.
        /// </summary>
        OnTimer
    }
}
