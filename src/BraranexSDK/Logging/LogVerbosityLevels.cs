namespace Braranex.SDK.Logging
{
    /// <summary>
    /// Representa as opções de limitadores dos dados de log.
    /// </summary>
    public enum LogVerbosityLevels
	{
		/// <summary>
		/// Vai aplicar as regras de limite de dados para o total de 100 linhas de dados atreladas a um item de log.
		/// </summary>
		All = 100,

		/// <summary>
		/// Vai aplicar as regras de limites de dados para o total de 50 linhas de dados atreladas a um item de log.
		/// </summary>
		Normal = 50,

		/// <summary>
		/// Vai aplicar as regras de limites de dados para o total de 25 linhas de dados atreladas a um item de Log.
		/// </summary>
		Low = 25,

		/// <summary>
		/// Vai aplicar as regras de limites de dados para o total de 10 linhas atreladas a um item de Log.
		/// </summary>
		Minimal = 10
	}
}
