using System.IO;
using Braranex.SDK.Logging;
using Xunit;

namespace Braranex.Tests
{
	public class LoggingServiceTests
	{
		[Fact]
		public void Placeholder()
		{
			Assert.True(true);
		}
	}
}
