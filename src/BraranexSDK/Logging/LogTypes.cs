using System.Xml.Serialization;

namespace Braranex.SDK.Logging
{
    /// <summary>
    /// Representa os tipos de log da ferramenta de Log proprietária da BraranexSDK.
    /// </summary>
    public enum LogTypes
    {
        /// <summary>
        /// Log de falhas de aplicação que impedem a continuidade de funcionamento do sistema.
        /// </summary>
        [XmlEnum(Name="FATAL")]
        Fatal = -20,

        /// <summary>
        /// Log de erros gerados fora do escopo de segurança ou que impedem a conclusão de uma rotina mas não a utilização plena do sistema.
        /// </summary>
        [XmlEnum(Name="ERROR")]
        Error = -10,

        /// <summary>
        /// Log de informações adicionais sem caráter transitório ou decisor.
        /// </summary>
        [XmlEnum(Name="INFO")]
        Info = 0,

        /// <summary>
        /// Log de alertas que impedem a realização da ação desejada mas sem impacto para o funcionamento do sistema.
        /// </summary>
        [XmlEnum(Name = "ALERT")]
        Warning = 10,

        /// <summary>
        /// Log de itens de métodos e seus dados associados.
        /// </summary>
        [XmlEnum(Name="DEBUG")]
        Debug = 20
    }
}
