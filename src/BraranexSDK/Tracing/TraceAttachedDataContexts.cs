using System.Xml.Serialization;

namespace Braranex.SDK.Tracing
{
	/// <summary>
	/// Representa os contextos de associação de dados em itens de Trace.
	/// </summary>
	public enum TraceAttachedDataContexts
    {
		/// <summary>
        /// Item de controle onde a origem do contexto de dados não é conhecida.
		/// </summary>
        [XmlEnum(Name="UNKNOWN")]
		Unknown = 1,

		/// <summary>
        /// Item de controle onde o item de trace representa algum contexto específico da aplicação, não pré-definido nesta enumeração.
        /// </summary>
        [XmlEnum(Name="NONE")]
        None = 0,

		/// <summary>
        /// Item de controle onde o item de trace contém dados sendo transmitidos.
		/// </summary>
        [XmlEnum(Name="DATA_TRANSMITTING")]
		DataTransmitting = 101,

		/// <summary>
		/// Item de dados onde o item de trace contém dados já transmitidos.
		/// </summary>
        [XmlEnum(Name="DATA_TRANSMITTED")]
		DataTransmitted = 102,


		/// <summary>
		/// Item de dados onde o item de trace contém dados sendo recebidos.
		/// </summary>
        [XmlEnum(Name="DATA_RECEIVING")]
		DataReceiving = 103,


		/// <summary>
		/// Item de dados onde o item de trace contém dados já recebidos.
		/// </summary>
        [XmlEnum(Name="DATA_RECEIVED")]
		DataReceived = 104,


		/// <summary>
		/// Item de dados onde o item de trace contém dados sendo salvos.
		/// </summary>
        [XmlEnum(Name="DATA_SAVING")]
		DataSaving = 201,


		/// <summary>
		/// Item de dados onde o item de trace contém dados já salvos.
		/// </summary>
        [XmlEnum(Name="SATA_SAVED")]
		DataSaved = 202,


		/// <summary>
		/// Item de dados onde o item de trace contém dados sendo carregados.
		/// </summary>
        [XmlEnum(Name="DATA_LOADING")]
		DataLoading = 203,


		/// <summary>
		/// Item de dados onde o item de trace contém dados já carregados.
		/// </summary>
        [XmlEnum(Name="DATA_LOADED")]
		DataLoaded = 204,


		/// <summary>
		/// Item de dados onde o item de trace contém um erro.
		/// </summary>
        [XmlEnum(Name="ERROR")]
		Error = -1
	}
}
