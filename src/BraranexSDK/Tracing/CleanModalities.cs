namespace Braranex.SDK.Tracing
{
	/// <summary>
    /// Representa os tipos de execução da rotina de limpeza de itens de trace.
	/// </summary>
	public enum CleanModalities
	{
		/// <summary>
        /// Define a limpeza de itens trace para nunca ser executada.
		/// </summary>
		Never,

		/// <summary>
        /// Define a limpeza de itens de trace para ser executada no momento de inicialização da ferramenta de tracing.
		/// </summary>
		OnInitialization,

		/// <summary>
        /// Define a limpeza de itens de trace para ser executada quando o processamento for finalizado.
		/// </summary>
		OnDispose,

		/// <summary>
        /// Define a limpeza de itens de trace para ser executada em um intervalo predefinido.
		/// </summary>
		OnTimer
	}
}
