using System;
using System.Xml.Serialization;

namespace Braranex.SDK.Tracing
{
	/// <summary>
	/// Representa os tipos de dados anexados a itens de Trace.
	/// </summary>
	public enum TraceRawDataTypes
	{
		/// <summary>
		/// Dado cuja origem/tipo é desconhecida.
		/// </summary>
        [XmlEnum(Name="UNKNOWN")]
		Unknown = 0,

		/// <summary>
        /// Dado que é no formato de texto simples.
		/// </summary>
        [XmlEnum(Name="TEXT")]
		Text = 1,

		/// <summary>
		/// Dado que é no formato XML.
		/// </summary>
        [XmlEnum(Name="XML")]
		Xml = 2,

		/// <summary>
		/// Dado que é no formato JavaScript Object Notation (JSON).
		/// </summary>
        [XmlEnum(Name="JSON")]
		JSon = 3
	}
}
