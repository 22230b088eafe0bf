using System;
using System.IO;
using Braranex.SDK;

namespace Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc
{
	public static class Utils
	{
		public static bool IsValidInputFilePath(string path)
		{
			if (path.IsEmpty())
				return false;


			//Non dovrebbe trattarsi di una directory
			//---------------------------
			if (path.IndexOf("\\") == 0 && path.IndexOf('/') == 0)
				return false;


			//Deve essere valorizzato e puntare ad un
			//file
			//---------------------------
			path = path.Trim();
			FileInfo file = null;
			try
			{
				file = new FileInfo(path);
				if (!file.Exists)
					return false;
			}
			catch (Exception)
			{
				return false;
			}


			//Dovrebbe avere una determinata estensione
			//---------------------------
			try
			{
				var uPath = path.ToUpper();

				if (!(uPath.EndsWith(".STX") || uPath.EndsWith(".AVE") || uPath.EndsWith(".TXT") || uPath.EndsWith(".TMP")))
					return false;
			}
			catch (Exception)
			{
				return false;
			}


			return true;

		}
		
	}
}
