using System;
using System.IO;
using System.Text;

namespace Braranex.SDK.CommonsUtils
{
	public static class PathsUtils
	{
		public static string CombineWinPath(params string[] Sections)
		{
			int startIndex;

			if (Sections == null || Sections.Length == 0)
			{
				return string.Empty;
			}

			//controlla se si tratta di un percorso UNC
			if ((string.IsNullOrEmpty(Sections[0])) || (Sections[0].StartsWith(@"\\") == false))
			{
				startIndex = 0;
			}
			else
			{
				startIndex = 1;
			}
			bool isUncPath = (startIndex == 1);

			StringBuilder returnValue = new StringBuilder();
			foreach (string section in Sections)
			{
				if (section == null) continue;
				if (section.Trim().Length == 0) continue;

				string sectionItem = section.Trim(new char[] { '\\' });

				returnValue.AppendFormat(@"{0}\", sectionItem);
			}

			return (isUncPath ? @"\\" : "") + returnValue.ToString().TrimEnd(new char[] { '\\' });
		}

		public static string CombineUrl(params string[] Sections)
		{
			if (Sections == null || Sections.Length == 0)
			{
				return string.Empty;
			}

			StringBuilder returnValue = new StringBuilder();
			foreach (string section in Sections)
			{
				if (string.IsNullOrEmpty(section)) continue;
				if (section.Trim().Length == 0) continue;

				string sectionItem = section.Replace("\\", "/");

				returnValue.AppendFormat("{0}/", sectionItem);
			}

			//normalizza l'uri
			char[] chars = returnValue.ToString().ToCharArray();
			StringBuilder newUri = new StringBuilder();
			bool previousWasColon = false;
			bool previousWasSlash = false;

			for (int i = 0; i <= chars.GetUpperBound(0); i++)
			{
				char c = chars[i];

				switch (c)
				{
					case '\t':
						break;
					case '\n':
						break;
					case '\r':
						break;
					case ' ':
						break;
					case ':':
						previousWasColon = true;
						newUri.Append(c);
						break;
					case '/':

						//se il carattere precedente era un '/' non accoda lo slash,
						//a meno che la sequenza di slash segua un ':'
						if (!previousWasColon && previousWasSlash)
						{
							break;
						}

						previousWasSlash = true;
						newUri.Append(c);

						break;
					default:
						previousWasSlash = false;
						previousWasColon = false;
						newUri.Append(c);
						break;
				}
			}

			string retString = newUri.ToString();

			//nota, per url windows di tipo file:/// non rimuove lo slash finale da questo perche'le librerie autoinit ne dopendono ------------
			if (retString.EndsWith("://") == false)
			{
				retString = retString.TrimEnd(new char[] { '/' });
			}

			return retString;
		}

		///<summary>
		///Cambia l'estensione di un file all'interno di una url
		///</summary>
		///<param name="uri"></param>
		///<param name="newExtension"></param>
		///<returns></returns>
		public static string ChangeFileExtensionFromUri(string uri, string newExtension)
		{
			if (uri == null) uri = string.Empty;
			if (newExtension == null) newExtension = string.Empty;

			int idxExtensionStart = uri.LastIndexOf('.');
			if (idxExtensionStart == -1)
			{
				return uri;
			}
			else
			{
				return uri.Substring(0, (uri.Length - (uri.Length - idxExtensionStart))) + newExtension;
			}
		}

		/// <summary>
		/// Controlla se un path è relativo
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsRelative(string path)
		{
			path = path.NotNull().Trim();

			if (path.Length < 2) return false;

			char[] chars = path.ToCharArray();

			//se il path inizia con il carattere .
			if (chars[0] == '.') return true;

			//se il path inizia con due backslask
			if (path.StartsWith(@"\\")) return false;

			//se il path inizia con due barre normali
			if (path.StartsWith(@"//")) return false;

			//se il path contiene i caratteri :
			if (path.IndexOf(":") > 0) return false;

			//se il path inizia con \
			if (chars[0] == '\\' && Char.IsLetterOrDigit(chars[1])) return true;

			//se il path inizia con /
			if (chars[0] == '/' && Char.IsLetterOrDigit(chars[1])) return true;

			//se il primo carattere è alfanumerico torna true
			if (char.IsLetterOrDigit(chars[0])) return true;

			return false;
		}

		public static string GetAbsoluteWinPath(string baseDirectoryPath, string path)
		{
			if (baseDirectoryPath.IsEmpty())
			{
				throw new ArgumentException("The parameter 'baseDirectoryPath' cannot be null");
			}

			if (!IsRelative(path))
			{
				return path;
			}

			string val = Path.Combine(baseDirectoryPath.Trim().TrimEnd(@"\", StringComparison.CurrentCultureIgnoreCase), path.TrimStart(@"\", StringComparison.CurrentCultureIgnoreCase));
			return Path.GetFullPath(val);
		}

		/// <summary>
		/// Sostituisce caratteri non validi con il replacer character nel path specificato
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="replacementString">il carattere da usare per sostituire carattere non validi</param>
		/// <returns></returns>
		public static string GetValidFileName(string fileName, string replacementString)
		{
			char[] invalidChars = Path.GetInvalidFileNameChars();

			StringBuilder validCharsOnly = new StringBuilder();
			foreach (char c in fileName.ToCharArray())
			{
				bool isValid = true;
				foreach (char invalidChar in invalidChars)
				{
					if (c == invalidChar)
					{
						isValid = false;
						break;
					}
				}

				if (isValid)
				{
					validCharsOnly.Append(c);
				}
				else
				{
					validCharsOnly.Append(replacementString);
				}
			}

			return validCharsOnly.ToString();

		}
	}
}
