using System;

namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa a classe de item para Log.
	/// </summary>
	public interface ILogItem
	{
		/// <summary>
		/// Obtém o tipo do item de log.
		/// </summary>
		LogTypes LogType { get;  }

		/// <summary>
		/// Obtém a mensagem do item de log.
		/// </summary>
		string Message { get;  }

		/// <summary>
		/// Obtém a data e hora do item de log.
		/// </summary>
		DateTime DateAndTime { get;  }


        string ContextData { get; }
	}
}
