namespace Braranex.SDK.ModelManagement.Validation
{
    /// <summary>
    /// Representa a interface base para todas as classes de validação da biblioteca.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Realiza as validações apropriadas.
        /// </summary>
        /// <param name="obj">Modelo de objeto que será validado.</param>
        /// <param name="propertyName">Propriedade que será validado.</param>
        /// <returns>Uma string vazia quando a validação foi bem sucedida e uma string contendo a mensagem de falha quando <paramref name="propertyName"/> não é válido.</returns>
        string Validate(object obj, string propertyName);
    }

    /// <summary>
    /// Implementa as operações de um validador genérico.
    /// </summary>
    /// <typeparam name="T">Tipo da entidade a ser manipulada pelo validador.</typeparam>
    public interface IValidator<in T> : IValidator where T : class
    {
        /// <summary>
        /// Realiza as validações apropriadas.
        /// </summary>
        /// <param name="obj">Modelo de objeto que será validado.</param>
        /// <param name="propertyName">Propriedade que será validado.</param>
        /// <returns>Uma string vazia quando a validação foi bem sucedida e uma string contendo a mensagem de falha quando <paramref name="propertyName"/> não é válido.</returns>
        string Validate(T obj, string propertyName);
    }
}
