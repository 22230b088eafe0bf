/*
 * Describes the process that launched a legacy tool: its Process object, a ProcessTypes value and
 * a connection ID, all settable only from inside this assembly.
 */
using System.Diagnostics;

namespace Braranex.Aves.RemoteTasks.LegacyTools
{
	public class LegacyToolParentProcessInfo
	{
		private            Process _processInfo = null;
		private ProcessTypes _processType = ProcessTypes.NotAvailable;
		private string _avesConnectionID = null;

		
		public Process ProcessInfo
		{
			get { return _processInfo;  }
			internal set { _processInfo = value; }
		}

		public ProcessTypes ProcessType
		{
			get { return _processType;  }
			internal set { _processType = value; }
		}

		public string AavesConnectionID
		{
			get { return _avesConnectionID;  }
			internal set { _avesConnectionID = value; }
		}

		/// <summary>
		/// True whenever a Process is attached, whatever ProcessType says; Main uses it to choose
		/// between the channel and compatibility mode.
		/// </summary>
		public bool ProcessIsAvailable
		{
			get { return _processInfo != null; }
		}




		public enum ProcessTypes
		{
			NotAvailable = 0,
			Abal = 1,
			AvesNet = 2,
			Others = 10
		}
	}
}
