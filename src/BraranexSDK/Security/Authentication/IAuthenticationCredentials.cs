namespace Braranex.SDK.Security.Authentication
{
	/// <summary>
	/// Representa a interface para os itens de armazenamento das informações de autenticação.
	/// </summary>
	public interface IAuthenticationCredentials
	{
		/// <summary>
		/// Obtém ou define o texto referente a <b>UserName</b>.
		/// </summary>
		string Username { get; set; }

		/// <summary>
		/// Obtém ou define o texto referente ao valor cifrado em SHA1 referente a <b>Password</b>.
		/// </summary>
		string Password { get; set; }
	}
}
