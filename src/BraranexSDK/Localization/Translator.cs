namespace Braranex.SDK.Localization
{
    /// <summary>
    /// Representa a classe base para todas as classes de tradução da BraranexSDK.
    /// </summary>
    public interface ITranslator
    {
        /// <summary>
        /// Obtém a lista dos idiomas disponíveis no tradutor.
        /// </summary>
        ILanguageInfo[] Languages { get; }

        /// <summary>
        /// Realiza o processo de tradução com base no valor chave enviado por parâmetro.
        /// </summary>
        /// <param name="key">Chave de tradução</param>
        /// <param name="languageCode">Idioma desejado</param>
        /// <param name="params">Parâmetros de formatação</param>
        /// <returns>Valor traduzido</returns>
        string Translate(string key, string languageCode, params string[] @params);

        /// <summary>
        /// Carrega todos os arquivos de tradução para os idiomas especificados no parâmetro 'languages'.
        /// </summary>
        /// <param name="languages">Lista dos códigos de idiomas</param>
        void Load(params string[] languages);
    }
}
