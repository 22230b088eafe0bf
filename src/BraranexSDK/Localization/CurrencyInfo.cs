namespace Braranex.SDK.Localization
{
    /// <summary>
    /// Representa a classe base para informações sobre moedas.
    /// </summary>
    public interface ICurrencyInfo
    {
        /// <summary>
        /// Obtém o código da moeda.
        /// </summary>
        string CurrencyCode { get; }

        /// <summary>
        /// Obtém a descrição da moeda.
        /// </summary>
        string CurrencyDescription { get; }

        /// <summary>
        /// Obtém o símbolo da moeda.
        /// </summary>
        string CurrencySymbol { get; }
    }
}
