namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa o formato de tamanho de arquivos a ser utilizado pela ferramenta de Log.
	/// </summary>
	public enum FileSizeFormats
	{
		/// <summary>
		/// Define que os tamanhos de arquivo serão dados em Bytes.
		/// </summary>
		B,

		/// <summary>
		/// Define que os tamanhos de arquivos serão dados em KiloBytes.
		/// </summary>
		Kb,

		/// <summary>
		/// Define que os tamanhos de arquivo serão dados em MegaBytes.
		/// </summary>
		Mb,

		/// <summary>
		/// Define que os tamanhos de arquivo serão dados em GigaBytes.
		/// </summary>
		Gb
	}
}
