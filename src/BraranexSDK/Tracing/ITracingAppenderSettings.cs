namespace Braranex.SDK.Tracing
{
	/// <summary>
	/// Representa as configurações de um Tracing Appender.
	/// </summary>
	public interface ITracingAppenderSettings
	{
	}
}
