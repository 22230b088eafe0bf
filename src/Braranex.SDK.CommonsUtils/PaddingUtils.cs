using System;
using System.Globalization;
using System.Linq;

namespace Braranex.SDK.CommonsUtils
{
	public static class PaddingUtils
	{
		#region Public Enumerations

		///<summary>
		///Enumerazione delle opzioni di padding
		///</summary>
		public enum AlignmentTypes
		{
			///<summary>
			///Allineamento a sinistra (testo incodato a destra)
			///</summary>
			LeftAlign,
			///<summary>
			///Allineamento a destra (testo incolato a sinistra)
			///</summary>
			RightAlign
		}

		#endregion Public Enumerations

		/// <summary>
		/// Esegue il padding di una data in base al formato specificato
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="SourceFormat">Formato della data sorgente</param>
		/// <param name="Format"></param>
		/// <param name="Length"></param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDateTime(System.DateTime Value, string SourceFormat, string Format, int Length, char PaddingChar, AlignmentTypes Alignment)
		{
			return PadDateTime(Value.ToString(SourceFormat), SourceFormat, Format, Length, PaddingChar, Alignment);
		}

		/// <summary>
		/// Esegue il padding di una data in base al formato specificato
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="SourceFormat">Formato della data sorgente</param>
		/// <param name="Format"></param>
		/// <param name="Length"></param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDateTime(DateTime? Value, string SourceFormat, string Format, int Length, char PaddingChar, AlignmentTypes Alignment)
		{
			if (Value.HasValue)
			{
				return PadDateTime(Value.Value.ToString(SourceFormat), SourceFormat, Format, Length, PaddingChar, Alignment);
			}
			else
			{
				return PadString(string.Empty, Length, PaddingChar, Alignment);
			}
		}

		/// <summary>
		/// Esegue il padding di una data in base al formato specificato
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="SourceFormat">Formato della data da convertire</param>
		/// <param name="Format"></param>
		/// <param name="Length"></param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDateTime(string Value, string SourceFormat, string Format, int Length, char PaddingChar, AlignmentTypes Alignment)
		{
			DateTime dt = new DateTime();
			string ret = null;

			if (!string.IsNullOrEmpty(Value))
			{
				if (DateTime.TryParseExact(Value, SourceFormat, null, DateTimeStyles.None, out dt))
				{
					switch (Alignment)
					{
						case AlignmentTypes.LeftAlign:
							ret = dt.ToString(Format).PadRight(Length, PaddingChar);
							break;
						case AlignmentTypes.RightAlign:
							ret = dt.ToString(Format).PadLeft(Length, PaddingChar);
							break;
						default:
							throw new ArgumentException("Unsupported padding alignment");
					}
				}
				else
				{
					ret = new string(PaddingChar, Length);
				}
			}
			else
			{
				ret = new string(PaddingChar, Length);
			}

			return ret;
		}

		/// <summary>
		/// Applica il padding ad una stringa
		/// </summary>
		/// <param name="value"></param>
		/// <param name="Length"></param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadString(string Value, int Length, AlignmentTypes Alignment)
		{
			return PadString(Value, Length, ' ', Alignment);
		}

		/// <summary>
		/// Applica il padding ad una stringa
		/// </summary>
		/// <param name="value"></param>
		/// <param name="Length"></param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadString(string Value, int Length, char PaddingChar, AlignmentTypes Alignment)
		{
			string ret = null;

			if (!string.IsNullOrEmpty(Value))
			{
				switch (Alignment)
				{
					case AlignmentTypes.LeftAlign:
						ret = Value.PadRight(Length, PaddingChar);
						break;
					case AlignmentTypes.RightAlign:
						ret = Value.PadLeft(Length, PaddingChar);
						break;
					default:
						throw new ArgumentException("Unsupported padding alignment");
				}
			}
			else
			{
				ret = new string(PaddingChar, Length);
			}

			return ret;
		}

		/// <summary>
		/// Esegue il padding di un numero decimale in base ai parametri espressi
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="IntPartLength">Lunghezza della parte intera</param>
		/// <param name="DecPartLength">Lunghezza della parte decimale</param>
		/// <param name="DecSeparator">Separatore dei decimali</param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDecimal(decimal? Value, int IntPartLength, int DecPartLength, string DecSeparator, AlignmentTypes Alignment)
		{
			return PadDecimal(Value, IntPartLength, DecPartLength, DecSeparator, "", ' ', false, Alignment);
		}

		/// <summary>
		/// Esegue il padding di un numero decimale in base ai parametri espressi
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="IntPartLength">Lunghezza della parte intera</param>
		/// <param name="DecPartLength">Lunghezza della parte decimale</param>
		/// <param name="DecSeparator">Separatore dei decimali</param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDecimal(decimal? Value, int IntPartLength, int DecPartLength, string DecSeparator, char PaddingChar, AlignmentTypes Alignment)
		{
			return PadDecimal(Value, IntPartLength, DecPartLength, DecSeparator, null, PaddingChar, false, Alignment);
		}

		/// <summary>
		/// Esegue il padding di un numero decimale in base ai parametri espressi
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="IntPartLength">Lunghezza della parte intera</param>
		/// <param name="DecPartLength">Lunghezza della parte decimale</param>
		/// <param name="DecSeparator">Separatore dei decimali</param>
		/// <param name="Alignment"></param>
		/// <returns></returns>
		public static string PadDecimal(decimal? Value, int IntPartLength, int DecPartLength, string DecSeparator, string ThousandSeparator, char PaddingChar, bool InsertThousandSeparator, AlignmentTypes Alignment)
		{
			NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
			string ret = null;
			string fmt = null;
			int totallength = 0;

			totallength = IntPartLength + (DecSeparator.IsEmpty() ? 0 : 1) + DecPartLength;

			//se il valore è nullo ritorno una stringa bianca
			if (Value.HasValue == false) return new string(PaddingChar, totallength);

			if (IntPartLength == 0 && DecPartLength == 0)
			{
				return string.Empty;
			}
			else if (IntPartLength == 0)
			{
				IntPartLength = 1;
			}

			string intformatstring = new string('#', IntPartLength);
			intformatstring = intformatstring.Substring(0, intformatstring.Length - 1) + "0";
			if (DecPartLength > 0)
			{
				fmt = string.Format("{0}.{1}", intformatstring, new string('0', DecPartLength));
			}
			else
			{
				fmt = new string('#', IntPartLength);
			}

			decimal valtoformat = MathUtils.TruncateDecimal(Value.Value, DecPartLength);

			string formattedvalue = valtoformat.ToString(fmt, System.Globalization.CultureInfo.InvariantCulture);

			//modifica: se il risultato è una stringa vuota formatto con un valore di default
			if (formattedvalue.Length == 0)
			{
				if (DecPartLength == 0)
				{
					formattedvalue = "0";
				}
				else
				{
					formattedvalue = "0.0";
				}
			}

			//effettua lo split
			string[] arr = formattedvalue.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

			//inserisce i separatori delle migliaia se richiesto
			if (InsertThousandSeparator)
			{
				if (ThousandSeparator.IsEmpty() == false)
				{
					//inverte la stringa
					string s = arr[0].ReverseChars();

					//ne esegue lo split per gruppi di tre caratteri
					string[] groupedchars = s.SplitOnFixedLengthSubStrings(3);

					//unendo le stringhe ottenute con un separatore si ottiene la parte intera con i separatori delle migliaia
					//inverte di nuovo la stringa per restituirla all'ordine corretto
					arr[0] = string.Join(ThousandSeparator, groupedchars).ReverseChars();

					//se la stringa e' piu' lunga della lunghezza della parte intera la tronca a sinistra
					int val = s.Length + (groupedchars.Length - 1);
					if (val > IntPartLength)
					{
						arr[0] = arr[0].Substring(val - IntPartLength, arr[0].Length - (val - IntPartLength));
					}
				}
			}

			//controlla se c'e' la parte decimale
			if (arr.Length == 1 || DecPartLength == 0)
			{
				switch (Alignment)
				{
					case AlignmentTypes.LeftAlign:
						ret = arr[0].PadRight(IntPartLength, PaddingChar);
						break;
					case AlignmentTypes.RightAlign:
						ret = arr[0].PadLeft(IntPartLength, PaddingChar);
						break;
					default:
						throw new ArgumentException("Unsupported padding alignment");
				}
			}
			else
			{
				switch (Alignment)
				{
					case AlignmentTypes.LeftAlign:
						ret = (arr[0] + DecSeparator + arr[1]).PadRight(totallength, PaddingChar);
						break;
					case AlignmentTypes.RightAlign:
						ret = arr[0].PadLeft(IntPartLength, PaddingChar) + DecSeparator + arr[1];
						break;
					default:
						throw new ArgumentException("Unsupported padding alignment");
				}
			}

			return ret;
		}
	}
}
