using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Globalization;
using Braranex.SDK.Security.Hashing;


namespace Braranex.SDK
{
    /// <summary>
    /// Utility for String manipulation extensions.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Verifica che la stringa utilizzando passata sia compresa nella lista passata
        /// </summary>
        /// <param name="v">stringa da verificare</param>
        /// <param name="values">Lista delle stringhe sulle quali fare il confrontro</param>
        /// <param name="IgnoreCase">indica se ignorare il case</param>
        /// <returns></returns>
        public static bool EqualOfAny(this string v, bool IgnoreCase, params string[] values )
        {
            bool result = false;
            if (string.IsNullOrEmpty(v) || values==null || values.Length==0)
            {
                return false ;
            }
            foreach (string item in values)
            {
                if (string.Compare(v, item, IgnoreCase) == 0)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Verifica se la stringa passata è null
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static string NotNull(this string v)
        {
            return v == null ? string.Empty : v;
        }
        /// <summary>
        /// Verifica se la stringa passata è null
        /// </summary>
        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da ritornare nel caso la stringa fosse nulla</param>
        /// <returns></returns>
        public static string NotNull(this string v, string defaultValue)
        {
            return v == null ? defaultValue : v;
        }
        
        /// <summary>
        /// Restituisce il valore di default nel caso la stringa fosse vuota
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public static string GetDefaultIfEmpty(this string v, string Default)
        {
            if (IsEmpty(v))
            {
                return Default;
            }
            else
            {
                return v;
            }
        }
        /// <summary>
        /// Restituisce tutte le posizioni della lettera passata
        /// </summary>
        /// <param name="sourceStr"></param>
        /// <param name="c"></param>
        /// <param name="CaseSensitive"></param>
        /// <returns></returns>
        public static int[] AllIndexesOf(this string v, char value, bool ignoreCase)
        {
            List<int> positions = new List<int>();
            for (int i = 0; i <= v.Length - 1; i++)
            {
                char[] charArray = v.ToCharArray();
                if (string.Compare(charArray[i].ToString(), value.ToString(), ignoreCase) == 0)
                {
                    positions.Add(i);
                }
            }
            return positions.ToArray();
        }
        /// <summary>
        /// Sostituisci il valore oldvalue con newvalue nella stringa passata. (Operazione ignore case)
        /// </summary>
        /// <param name="v"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static string Replace(this string v, string oldValue, string newValue, bool ignoreCase)
        {
            int count = v.Length;
            int startIndex = 0;
            int sourceLength = v.Length;
            int oldValueLength = oldValue.Length;
            
            StringBuilder builder = new StringBuilder(sourceLength);

            CompareInfo compareInfo;
            CompareOptions compareOptions;
            if (ignoreCase)
            {
                compareInfo = CultureInfo.InvariantCulture.CompareInfo;
                compareOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
            }
            else
            {
                compareInfo = CultureInfo.CurrentCulture.CompareInfo;
                compareOptions = CompareOptions.Ordinal;
            }

            while (startIndex < sourceLength)
            {
                if (count == 0)
                {
                    builder.Append(v.Substring(startIndex));
                    break;
                }
                int index = compareInfo.IndexOf(v, oldValue, startIndex, compareOptions);
                if (index < 0)
                {
                    builder.Append(v.Substring(startIndex));
                    break;
                }
                builder.Append(v.Substring(startIndex, index - startIndex));
                builder.Append(newValue);
                count--;
                startIndex = index + oldValueLength;
            }
            return builder.ToString();
        }
        /// <summary>
        /// Sostituisci il valore oldvalue con newvalue nella stringa passata
        /// </summary>
        /// <param name="v"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static string ReplaceStart(this string v, string oldValue, string newValue, StringComparison comparisonType)
        {
            if (v.StartsWith(oldValue, comparisonType) == false)
            {
                return v;
            }
            else
            {   //'Cut
                return newValue + v.Substring(oldValue.Length,v.Length-oldValue.Length);
            }
        }
        /// <summary>
        /// Sostituisci il valore oldvalue con newvalue nella stringa passata
        /// </summary>
        /// <param name="v"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static string ReplaceEnd(this string v, string oldValue, string newValue, StringComparison comparisonType)
        {
            if (v.EndsWith(oldValue, comparisonType) == false)
            {
                return v;
            }
            else
            {   //'Cut
                return v.Substring(0,v.Length-oldValue.Length) + newValue;
            }
        }
        /// <summary>
        /// Restituisce la stringa passata rimuovendo tutti i valori passati
        /// </summary>
        /// <param name="v"></param>
        /// <param name="removeObjects"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static string ReplaceAll(this string v, string[] oldValues, string newValue, bool ignoreCase)
        {
            if (v == null)
            {
                return v;
            }
            if (oldValues == null)
            {
                return v;
            }
            string result = v;
            foreach (var item in oldValues)
            {
                if (item != null && item.Length != 0)
                {
                    result = Replace(result, item, newValue, ignoreCase);
                }
            }
            return result;
        }
        /// <summary>
        /// Restituisce la porzione di stringa compresa trae gli indici indicati (compresi)
        /// </summary>
        /// <param name="v"></param>
        /// <param name="startIndex">Indice iniziale</param>
        /// <param name="endIndex">Indice finale</param>
        /// <returns></returns>
        public static string MiddlePart(this string v, int startIndex, int endIndex)
        {
            if (v == null)
            {
                throw new ArgumentException("Value cannot be null");
            }
            if (startIndex < 0)
            {
                throw new ArgumentException("Start index must be 0 or a positive number");
            }
            if (endIndex < 0)
            {
                throw new ArgumentException("Start index must be 0 or a positive number");
            }
            if (startIndex > endIndex)
            {
                throw new ArgumentException("End index must be major then start index");
            }
            if (startIndex > v.Length - 1)
            {
                throw new ArgumentException("Start index is not contained on the specified string");
            }
            if (endIndex > v.Length - 1)
            {
                throw new ArgumentException("End index is not contained on the specified string");
            }
            return v.Substring(startIndex, endIndex - startIndex + 1);
        }
        /// <summary>
        /// Restituisce la parte sinistra della stringa
        /// </summary>
        /// <param name="v"></param>
        /// <param name="length">Lunghezza della parte di stringa da restituire</param>
        /// <returns></returns>
        public static string LeftPart(this string v, int length)
        {
            if (v == null)
            {
                throw new ArgumentException("Value cannot be null");
            }
            if (length < 0)
            {
                throw new ArgumentException("Lenght must be 0 or a positive number");
            }
            if (length == 0)
            {
                return string.Empty;
            }
            if (length > v.Length)
            {
                return v;
            }
            return v.Substring(0, length );
        }
        /// <summary>
        /// Restituisce la parte destra della stringa
        /// </summary>
        /// <param name="v"></param>
        /// <param name="length">Lunghezza della parte di stringa da restituire</param>
        /// <returns></returns>
        public static string RightPart(this string v, int length)
        {
            if (v == null)
            {
                throw new ArgumentException("Value cannot be null");
            }
            if (length < 0)
            {
                throw new ArgumentException("Lenght must be 0 or a positive number");
            }
            if (length == 0)
            {
                return string.Empty;
            }
            if (length > v.Length)
            {
                return v;
            }
            return v.Substring(v.Length - length, length);
        }
        /// <summary>
        /// Converte il testo passato in una serie di bytes utilizzando encoding UTF8
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static byte[] ConvertToBytes(this string v)
        {
            UTF8Encoding enc = new UTF8Encoding();
            return ConvertToBytes(v, enc);
        }
        /// <summary>
        /// Converte il testo passato in una serie di bytes utilizzando encoding passato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] ConvertToBytes(this string v, Encoding encoding)
        {
            return encoding.GetBytes(v);
        }
        /// <summary>
        /// Inverte i caratteri nella stringa. Restituzendo come risultato la stringa al contrario
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static string ReverseChars(this string v)
        {
            if (string.IsNullOrEmpty(v))
            {
                return v;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = v.Length - 1; i >= 0; i--)
            {
                sb.Append(v[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Splittiamo una stringa X in un'Array di sottostringhe di lunghezza fissa
        /// </summary>
        /// <param name="v"></param>
        /// <param name="charsCount">Lunghezza delle sottostringhe</param>
        /// <returns></returns>
        public static string[] SplitOnFixedLengthSubStrings(this string v, int charsCount)
        {
            List<string> substringCollection = new List<string>();
            if (string.IsNullOrEmpty(v) || charsCount <= 0)
            {
                return substringCollection.ToArray();
            }
            double charsCountOnStr = (double)v.Length / (double)charsCount;
            if (charsCountOnStr > Math.Truncate(charsCountOnStr))
            {
                charsCountOnStr = Math.Truncate(charsCountOnStr) + 1;
            }
            for (int i = 0; i <= v.Length; i += charsCount)
            {
                if (i + charsCount <= v.Length)
                {
                    substringCollection.Add(v.Substring(i, charsCount));
                }
            }

            if (substringCollection.Count < charsCountOnStr)
            {
                substringCollection.Add(v.Substring(substringCollection.Count * charsCount, v.Length - (substringCollection.Count * charsCount)));
            }

            return substringCollection.ToArray();
        }
        /// <summary>
        /// Splitta la stringa passata, utilizzando il carattere di ritorno a capo
        /// </summary>
        /// <param name="v"></param>
        /// <param name="charsCount">Lunghezza delle sottostringhe</param>
        /// <returns></returns>
        public static string[] SplitLines(this string v)
        {
            if(IsEmpty(v))
            {
                return new string[0];
            }
            return v.Replace("\r", string.Empty).Split('\x0A');
        }
      
        #region TrimEnd,TrimStart,Trim
        /// <summary>
        /// Rimuove l'occorrenza trimstring alla fine della stringa passata. La rimozione viene ripetuta finchè esistono occorrenze
        /// </summary>
        /// <param name="v"></param>
        /// <param name="trimString"></param>
        /// <returns></returns>
        public static string TrimStart(this string v, string trimString, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(v) || trimString == string.Empty)
            {
                return v;
            }
            string result = v;
            while (result.StartsWith(trimString, comparisonType))
            {
                result = result.ReplaceStart(trimString, string.Empty, comparisonType);
            }
            return result;
        }
        /// <summary>
        /// Rimuove l'occorrenza trimstring alla fine della stringa passata. La rimozione viene ripetuta finchè esistono occorrenze
        /// </summary>
        /// <param name="v"></param>
        /// <param name="trimString"></param>
        /// <returns></returns>
        public static string TrimEnd(this string v, string trimString, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(v) || trimString == string.Empty)
            {
                return v;
            }
            string result = v;
            while (result.EndsWith(trimString, comparisonType))
            {
                result = result.ReplaceEnd(trimString, string.Empty, comparisonType);
            }
            return result;
        }
        /// <summary>
        /// Rimuove l'occorrenza trimstring sia alla fine che all'inizio della stringa passata. La rimozione viene ripetuta finchè esistono occorrenze
        /// </summary>
        /// <param name="v"></param>
        /// <param name="trimString"></param>
        /// <returns></returns>
        public static string Trim(this string v, string trimString, StringComparison comparisonType)
        {
           
            if (string.IsNullOrEmpty(v))
            {
                return v;
            }

            return TrimEnd(TrimStart(v, trimString, comparisonType), trimString, comparisonType);
        }
        #endregion
        #region IsEqual
        public static bool IsEqual(this string v, string value, bool ignoreCase)
        {
            return v.IsEqual(value, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
        }
        public static bool IsEqual(this string v, string value)
        {
            return v.IsEqual(value, StringComparison.CurrentCulture);
        }
        public static bool IsEqual(this string v, string value, StringComparison comparisonType)
        {
            if (v == null && value == null)
            {
                return true;
            }
            if (v == null && value != null)
            {
                return false;
            }
            if (v != null && value == null)
            {
                return false;
            }
            if (string.Compare(v, value, comparisonType) != 0)
            {
                return false;
            }
            return true;
        }
        #endregion IsEqual
        #region Boolean
        /// <summary>
        /// Verifica che la stringa passata contenga anche solo una delle stringe del vettore passato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="values"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static bool ContainsAny(this string v, string[] values, bool ignoreCase)
        {
            if (values == null || values.Length == 0)
            {
                return false;
            }
            bool res = false;
            foreach (string item in values)
            {
                res = v.Contains(item, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
                if (res == true)
                {
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// Verifica che la stringa passata contenga anche solo una delle stringe del vettore passato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="values"></param>
        ///<param name="comparison"></param>
        /// <returns></returns>
        public static bool ContainsAny(this string v, string[] values, StringComparison comparisonType)
        {
            if (values == null || values.Length == 0)
            {
                return false;
            }
            bool res = false;
            foreach (string item in values)
            {
                res = v.Contains(item, comparisonType);
                if (res == true)
                {
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// verifica che una stringa ne contenga anche un'altra
        /// </summary>
        /// <param name="v"></param>
        /// <param name="value"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static bool Contains(this string v, string value, bool ignoreCase)
        {
            return v.Contains(value, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
        }
        /// <summary>
        /// verifica che una stringa ne contenga anche un'altra
        /// </summary>
        /// <param name="v"></param>
        /// <param name="value"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static bool Contains(this string v, string value, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(v) || string.IsNullOrEmpty(value))
            {
                return false;
            }
            int res = v.IndexOf(value, comparisonType);
            if (res < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion REGION Boolean
        #region GetLength
        public static int GetLength(this string v)
        {
            if (v != null)
            {
                return v.Length;
            }
            else
            {
                return -1;
            }
        }
        #endregion GetLength

        public static bool IsEmpty(this string v)
        {
            return string.IsNullOrWhiteSpace(v);
        }


        #region DateTime
      
        public static bool IsDate(this string v, string format)
        {
            if (v == null || v.Trim() == string.Empty)
            {
                return false;
            }
            if (IsEmpty(format))
            {
                throw new ArgumentException("Il formato data non può essere vuoto");
            }
            try
            {
                DateTime dummydt;
                return DateTime.TryParseExact(v, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dummydt);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Restituisce la data in base al formato indicato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="format"></param>
        /// <exception cref="ArgumentNullException">Se il formato passato è nullo</exception>
        /// <returns></returns>
        public static DateTime GetDate(this string v, string format)
        {
            return v.GetDate(format, false);
        }
        /// <summary>
        /// Restituisce la data in base al formato indicato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="format"></param>
        /// <exception cref="ArgumentNullException">Se il formato passato è nullo</exception>
        /// <returns></returns>
        public static DateTime GetDate(this string v, string format, bool isUTC)
        {
            DateTime? date = v.GetDate(format, isUTC, CultureInfo.InvariantCulture);
            if (date.HasValue == false)
            {
                return DateTime.MinValue;
            }
            else
            {
                return date.Value;
            }
        }
        /// <summary>
        /// Restituisce la data in base al formato indicato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="format"></param>
        /// <exception cref="ArgumentNullException">Se il formato passato è nullo</exception>
        /// <returns></returns>
        public static DateTime? GetDate(this string v, string format, bool isUTC, IFormatProvider provider)
        {
            if (v == null || v.Trim() == string.Empty)
            {
                return null;
            }
            if (IsEmpty(format))
            {
                throw new ArgumentException("Il formato data non può essere vuoto");
            }
            if(provider==null)
            {
                throw new ArgumentException("Formato cultura mancante");
            }
            try
            {
                DateTimeStyles style = isUTC == true ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal;
                DateTime resultDate;
                if (DateTime.TryParseExact(v, format, provider, style, out resultDate) == true)
                {
                    return resultDate;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Verifica se è possibilile convertire la stringa passata in una data
        /// </summary>
        /// <param name="v"></param>
        /// <param name="format"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool TryGetDate(this string v, string format, out DateTime dt)
        {
            return v.TryGetDate(format, false, out dt);
        }
        /// <summary>
        /// Verifica se è possibilile convertire la stringa passata in una data
        /// </summary>
        /// <param name="v"></param>
        /// <param name="format"></param>
        /// <param name="isUTC"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool TryGetDate(this string v, string format, bool isUTC, out DateTime dt)
        {
            dt = v.GetDate(format, isUTC);
            if (dt == DateTime.MinValue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #region public static DateTime? ToDateTime(this string strDate)
        /// <summary>
        /// Converte una stringa in un oggetto di tipo DateTime; il formato della data deve essere indicato con caratteri numerici
        /// nel seguente ordine:<br/>
        /// Anno (YYYY)<br/>
        /// Mese (MM)<br/>
        /// Giorno (DD)<br/>
        /// Ore (HH)<br/>
        /// Minuti (mm)<br/>
        /// Secondi (ss)
        /// </summary>
        /// <param name="strDate">Stringa contenente la data da convertire nel formato indicato</param>
        /// <returns>
        /// Un oggetto DateTime se la stringa rispetta i criteri di conversione; se il formato della stringa non segue i criteri impostati viene restituito DateTime.MinValue
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static DateTime ToDateTime_yyyyMMdd_(this string strDate)
        {
            if (string.IsNullOrWhiteSpace(strDate))
            {
                return DateTime.MinValue;
            }
            if (strDate.Length < 8)
            {
                return DateTime.MinValue; //La stringa passata è troppo corta!!
            }
            int AAAA;
            if (!Int32.TryParse(strDate.Substring(0, 4), out AAAA))
            {
                return DateTime.MinValue; //La parte relativa all'anno non è corretta!!
            }
            int MM;
            if (!Int32.TryParse(strDate.Substring(4, 2), out MM))
            {
                return DateTime.MinValue; //La parte relativa al mese non è corretta!!
            }
            int dd;
            if (!Int32.TryParse(strDate.Substring(6, 2), out dd))
            {
                return DateTime.MinValue; //La parte relativa al giorno non è corretta!!
            }
            if (AAAA < 1 || MM < 1 || MM > 12 || dd < 1 || dd > DateTime.DaysInMonth(AAAA, MM))
            {
                return DateTime.MinValue; //La data indicata non esiste!!
            }

            //Se la stringa è di lunghezza 8 restituiamo la data con le ore impostate a zero 
            if (strDate.Length == 8)
            {
                return new DateTime(AAAA, MM, dd);
            }

            int ore = 0;
            if (strDate.Length >= 10)
            {
                if (!Int32.TryParse(strDate.Substring(8, 2), out ore))
                {
                    return DateTime.MinValue; //La parte relativa alle ore non è corretta!!
                }
            }
            int minuti = 0;
            if (strDate.Length >= 12)
            {
                if (!Int32.TryParse(strDate.Substring(10, 2), out minuti))
                {
                    return DateTime.MinValue; //La parte relativa ai minuti non è corretta!!
                }
            }
            int secondi = 0;
            if (strDate.Length >= 14)
            {
                if (!Int32.TryParse(strDate.Substring(12, 2), out secondi))
                {
                    return DateTime.MinValue; //La parte relativa ai secondi non è corretta!!
                }
            }
            if (ore < 0 || ore > 23 || minuti < 0 || minuti > 59 || secondi < 0 || secondi > 59)
            {
                return DateTime.MinValue; //L'orario indicato non esiste!!
            }
            return new DateTime(AAAA, MM, dd, ore, minuti, secondi);
        }
        #endregion
        #endregion

        //'// Verifica che la stringa indicata sia effettivamente un numero
        public static bool IsNumeric(this string v)
        {
            if (IsEmpty(v))
            {
                return false;
            }
            string strValue = v.Trim();
            bool bolDecimalPointFound = true;
            if (strValue.Length > 1 && strValue[0] == '-')
            {
                strValue = strValue.Substring(1);
            }
            if (strValue.Length > 1 && strValue[0] == '+')
            {
                strValue = strValue.Substring(1);
            }
            foreach (char c in strValue)
            {
                if (!Char.IsDigit(c))
                {
                    if (c == '.' || c == ',')
                    {
                        if (bolDecimalPointFound)
                        {
                            bolDecimalPointFound = false;
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            //deve esserci almeno una cifra: un separatore dei decimali da solo non è un numero
            return strValue.Length > (bolDecimalPointFound ? 0 : 1);
        }
        /// <summary>
        /// Restituisce TRUE se il valore numerico fa parte del range indicato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="rangeStart"></param>
        /// <param name="rangeEnd"></param>
        /// <returns></returns>
        public static bool IsNumericInRange(this string v, double rangeStart, double rangeEnd)
        {
            if (!v.IsNumeric())
            {
                return false;
            }
            //la virgola, come il punto, è il separatore dei decimali (vedi IsNumeric)
            double value;
            if (!double.TryParse(v.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (value < rangeStart || value > rangeEnd)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        //'// Verifica che una stringa sia effettivamente un numero intero
        public static bool IsInteger(this string source)
        {
            if (IsEmpty(source))
            {
                return false;
            }
            source = source.Trim();

            System.Text.RegularExpressions.Regex intPattern = new System.Text.RegularExpressions.Regex(@"^-[0-9]+$|^[0-9]+$|^\+[0-9]+$");

            return intPattern.IsMatch(source);

        }

        /// <summary>
        /// Verifica che una stringa sia effettivamente un numero intero e permette di continuare i numeri positivi
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsUnsignedInteger(this string source)
        {
            if (IsEmpty(source))
            {
                return false;
            }
            source = source.Trim();

            System.Text.RegularExpressions.Regex uintPattern = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");

            return uintPattern.IsMatch(source);

        }
        //'// Verifica che una stringa sia effettivamente un numero intero con range compreo tra x e y
        public static bool IsIntegerInRange(this string v, int rangeStart, int rangeEnd)
        {
            if (!v.IsInteger())
            {
                return false;
            }
            int value;
            if (!int.TryParse(v, out value))
            {
                return false; //il numero non è nemmeno nel range di un Int32
            }
            if (value < rangeStart || value > rangeEnd)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        //'// Verifica che una stinga sia effetivamente composta dal solo alfabeto
        public static bool IsAlpha(this string source)
        {
            if (IsEmpty(source))
            {
                return false;
            }
            source = source.Trim();

            System.Text.RegularExpressions.Regex alphaPattern = new System.Text.RegularExpressions.Regex("[^a-zA-Z]");
            return (!alphaPattern.IsMatch(source));

        }
        //'// Verifica che una stringa sia effettivamente composta dalle cifre da 0 a 9
        public static bool IsDigit(this string source)
        {
            if (IsEmpty(source))
            {
                return false;
            }
            source = source.Trim();

            System.Text.RegularExpressions.Regex digitPattern = new System.Text.RegularExpressions.Regex("[^0-9]");

            return (!digitPattern.IsMatch(source));
        }

        /// <summary>
        /// Restituisce il codice Hash MurmurHash applicando l'algoritmo MurmurHash2UInt32Hack (UTF8)
        /// </summary>
        /// <returns></returns>
        public static uint GetMurmur2HashCode(this string v)
        {
            byte[] array = Encoding.UTF8.GetBytes(v);
            MurmurHash2UInt32Hack hasher = new MurmurHash2UInt32Hack();
            return hasher.Hash(array);
        }

        /// <summary>
        /// Restituisce il codice Hash MurmurHash applicando l'algoritmo MurmurHash2Int32Hack (UTF8)
        /// </summary>
        /// <returns></returns>
        public static int GetMurmur2IntHashCode(this string v)
        {
            byte[] array = Encoding.UTF8.GetBytes(v);
            MurmurHash2Int32Hack hasher = new MurmurHash2Int32Hack();
            return hasher.Hash(array);
        }


        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da restituire se non è possibile eseguire il cast</param>
        /// <returns></returns>
        public static Int32 TryParseToInt32(this string v, int defaultValue)
        {
            return TryParseToInt32(v, defaultValue, CultureInfo.InvariantCulture);
        }
        public static Int32 TryParseToInt32(this string v, int defaultValue, IFormatProvider provider)
        {
            int result = defaultValue;
            if (Int32.TryParse(v, NumberStyles.Number, provider, out result) == false)
            {
                result = defaultValue;
            }
            return result;
        }
        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da restituire se non è possibile eseguire il cast</param>
        /// <returns></returns>
        public static Int64 TryParseToIn64(this string v, long defaultValue)
        {
            return TryParseToIn64(v, defaultValue, CultureInfo.InvariantCulture);
        }
        public static Int64 TryParseToIn64(this string v, long defaultValue, IFormatProvider provider)
        {
            long result = defaultValue;
            if (Int64.TryParse(v, NumberStyles.Number, provider, out result) == false)
            {
                result = defaultValue;
            }
            return result;
        }
        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da restituire se non è possibile eseguire il cast</param>
        /// <returns></returns>
        public static Decimal TryParseToDecimal(this string v, decimal defaultValue)
        {
            return TryParseToDecimal(v, defaultValue, CultureInfo.InvariantCulture);
        }
        public static Decimal TryParseToDecimal(this string v, decimal defaultValue, IFormatProvider provider)
        {
            decimal result = defaultValue;
            if (Decimal.TryParse(v, NumberStyles.Number, provider, out result) == false)
            {
                result = defaultValue;
            }
            return result;
        }
        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da restituire se non è possibile eseguire il cast</param>
        /// <returns></returns>
        public static double TryParseToDouble(this string v, double defaultValue)
        {
            return TryParseToDouble(v, defaultValue, CultureInfo.InvariantCulture);
        }
        public static double TryParseToDouble(this string v, double defaultValue, IFormatProvider provider)
        {
            double result = defaultValue;
            if (Double.TryParse(v, NumberStyles.Number, provider, out result) == false)
            {
                result = defaultValue;
            }
            return result;
        }
        /// <param name="v"></param>
        /// <param name="defaultValue">Valore da restituire se non è possibile eseguire il cast</param>
        /// <returns></returns>
        public static bool TryParseToBoolean(this string v, bool defaultValue)
        {
            bool result = defaultValue;
            if (bool.TryParse(v, out result) == false)
            {
                result = defaultValue;
            }
            return result;
        }
        public static bool MatchRegex(this string v, string pattern)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
            return regex.IsMatch(v);
        }

        /// <summary>
        /// Effettua l'ecodifica della stringa con il set passato
        /// </summary>
        /// <param name="v"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string Encode(this string v, System.Text.Encoding encoding)
        {
            if (v == null)
            {
                return null;
            }
            if (v.Length == 0)
            {
                return string.Empty;
            }
            byte[] Bytes = System.Text.Encoding.Default.GetBytes(v);
            return encoding.GetString(Bytes);
        }
    }
}
