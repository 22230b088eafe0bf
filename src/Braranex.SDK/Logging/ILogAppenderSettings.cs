namespace Braranex.SDK.Logging
{
	/// <summary>
	/// Representa as configurações de um Log Appender.
	/// </summary>
	public interface ILogAppenderSettings
	{
	}
}
