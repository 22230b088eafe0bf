using System.Xml.Serialization;

namespace Braranex.SDK.Tracing
{
    /// <summary>
    /// Representa os tipos de evento de Trace utilizados pela implementação de Trace da BraranexSDK.
    /// </summary>
    public enum TraceTypes
    {
        /// <summary>
		/// Evento de erro, geralmente com associação com um ou mais Exceptions geradas em tempo de execução.
		/// </summary>
        [XmlEnum(Name = "ERROR")]
        Error = -1,

        /// <summary>
		/// Representa um evento de trace sem tipo definido.
        /// </summary>
        [XmlEnum(Name = "UNKNOWN")]
        Unknown = 0,

        /// <summary>
        /// Representa um evento de trace indicando o início da execução de um método.
        /// </summary>
        [XmlEnum(Name = "METHOD_BEGIN")]
        MethodBegin = 101,

        /// <summary>
        /// Representa um evento de trace indicando o final da execução de um método.
        /// </summary>
        [XmlEnum(Name = "METHOD_END")]
        MethodEnd = 102,

        /// <summary>
        /// Representa um evento de trace indicando que o item atrelado ao evento de trace contém dados expecíficos vindo de fora do método.
        /// </summary>
        [XmlEnum(Name = "DATA")]
        Data = 201
    }
}
