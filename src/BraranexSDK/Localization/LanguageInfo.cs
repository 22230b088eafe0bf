namespace Braranex.SDK.Localization
{
    /// <summary>
    /// Representa a classe base para informações sobre idiomas.
    /// </summary>
    public interface ILanguageInfo
    {
        /// <summary>
        /// Obtém o código da linguagem;
        /// </summary>
        string LanguageCode { get; }

        /// <summary>
        /// Obtém a descrição da linguagem.
        /// </summary>
        string LanguageDescription { get; }
    }
}
