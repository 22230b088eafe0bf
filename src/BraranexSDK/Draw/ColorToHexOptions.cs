namespace Braranex.SDK.Draw
{
    /// <summary>
    /// Define as opções de conversão de cores para texto hexedecimal.
    /// </summary>
    public enum ColorToHexOptions
    {
        /// <summary>
        /// Define que a cor selecionada será expressa como texto hexedecimal em formato ARGB, ou seja, com informação de transparência.
        /// </summary>
        ArgbHex,

        /// <summary>
        /// Define que a cor selecionrá será expressa como texto hexedecimal em formato RGB, ou seja, sem informação de transparência.
        /// </summary>
        RgbHex
    }
}
