namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa as unidades possíveis de expiração de itens de Log.
	/// </summary>
	public enum LogsExpirationUnits
	{
		/// <summary>
		/// Define que o valor utilizado, será considerado como dias.
		/// </summary>
		Days,

		/// <summary>
		/// Define que o valor utilizado, será considerado como horars.
		/// </summary>
		Hours
	}
}
