/*
 * Produces a five-character identifier from a hash of the process ID and a new GUID.
 */
using System;
using System.Diagnostics;

namespace Braranex.SDK.Logging
{
	internal static class LogAppenderUtils
	{
		public static string GenerateInstanceID()
		{
			try
			{
				var currentProcessId = Process.GetCurrentProcess().Id;
				var lidPart1 = currentProcessId.ToString();
				var lidPart2 = Guid.NewGuid();
				int partsHash = Math.Abs(string.Format("{0}{1}", lidPart1, lidPart2.ToString()).GetHashCode());
				var lidPart3 = partsHash.ToString();
				// A hash of 42 becomes "***42"; 1234567 becomes "123" + "67" = "12367".
				if (lidPart3.Length < 5)
				{ lidPart3 = new string('*', 5 - lidPart3.Length) + lidPart3; }
				else if (lidPart3.Length > 5)
				{ lidPart3 = lidPart3.Substring(0, 3) + lidPart3.Substring(lidPart3.Length - 2, 2); }
				return lidPart3;
			}
			catch
			{
				// Any failure, including OverflowException from Math.Abs on int.MinValue, yields
				// "-----".
				return new string('-', 5);
			}
		}
	}
}
