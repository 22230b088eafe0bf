using System;
using System.Linq;
using System.Text;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Collezione di metodi per l'elaborazione di dati
    /// relativi ai conti bancai IBAN
    /// </summary>
    public class FincialsUtils
    {

        /// <summary>
        /// Esegue l'analisi di un IBAN italiano verificandone la validità
        /// </summary>
        /// <param name="value">Valore dell'IBAN</param>
        /// <param name="controlCode">Se valorizzato contiene il valore numerico derivante della parte IBAN codificata</param>
        /// <returns>Restituisce True se l'IBAN è valido, False in caso contrario</returns>
        public static bool ValidateItalianIBAN(string value, ref string controlCode)
        {
            string raisedError = null;
            return ValidateIBAN(value, new string[]{ "IT", "SM" }, ref controlCode, ref raisedError);
        }

        /// <summary>
        /// Esegue l'analisi di un IBAN
        /// </summary>
        /// <param name="value">Valore dell'IBAN</param>
        /// <param name="controlCode">Se valorizzato contiene il valore numerico derivante della parte IBAN codificata</param>
        /// <returns>Restituisce True se l'IBAN è valido, False in caso contrario</returns>
        public static bool ValidateIBAN(string value, ref string controlCode)
        {
            string raisedError = null;
            return ValidateIBAN(value, null, ref controlCode, ref raisedError);
        }

        /// <summary>
        /// Esegue l'analisi di un IBAN
        /// </summary>
        /// <param name="value">Valore dell'IBAN</param>
        /// <param name="controlCode">Se valorizzato contiene il valore numerico derivante della parte IBAN codificata</param>
        /// <returns>Restituisce True se l'IBAN è valido, False in caso contrario</returns>
        public static bool ValidateIBAN(string value, string[] validCountryIDs, ref string controlCode, ref string raisedError)
        {

            controlCode = null;

            // tronco eventuali spazi e metto in maiuscolo
            string iban = value.Trim().ToUpper();

            if (iban == string.Empty)
            {
                raisedError = "Invalid Iban length";
                return false;
            }

            // un codice iban deve essere da 15 a 34 caratteri, di 27 quello italiano (IT, SM)
            if (iban.Length < 15 || iban.Length > 34 || ((iban.StartsWith("IT") || iban.StartsWith("SM")) && iban.Length != 27))
            {
                raisedError = "Invalid Iban length";
                return false;
            }

            // i primi due caratteri devono essere lettere
            string countryID = iban.Substring(0, 2);
            foreach (char c in countryID.ToCharArray())
            {
                if (char.IsLetter(c) == false)
                {
                    return false;
                }
            }

            // se ho specificato dei codici paese ammessi verifico la corrispondenza
            if (validCountryIDs != null && validCountryIDs.Length > 0)
            {
                bool findedCountryID = false;

                foreach (string countryIDItem in validCountryIDs)
                {
                    if (String.Compare(countryIDItem, countryID, true) == 0)
                    {
                        findedCountryID = true;
                        break;
                    }
                }

                if (findedCountryID == false)
                {
                    raisedError = "Invalid country code";
                    return false;
                }

            }

            try
            {
                // Questo codice è composto da 27 caratteri alfanumerici, di cui:

                //2 caratteri alfa di codice ISO del paese, per esempio IT

                //2 caratteri alfanumerici di controllo (check digits).

                //1 carattere alfa di Control Key, che viene utilizzato da alcune banche
                //o 1 carattere numerico di check digit italiano , secondo l'algoritmo ACP

                //5 caratteri numerici di ABI (Codice ABI codice Abi)

                //5 caratteri numerici di CAB (Codice Cab Codice Cab)

                //12 caratteri codice conto corrente (chiamato anche BBAN), che possono essere
                //numerici oppure alfanumerici a seconda della nazionalità,
                //sempre allineati a destra e completati con zeri sulla sinistra.

                // I primi 4 caratteri vengono spostati in coda al codice
                // e la sequenza viene convertita in cifre

                string ibanControlCode = GetIbanControlCode(iban);

                // taglio la stringa di controllo in i segmenti di 6 caratteri
                // e itero i segmenti secondo l'algoritmo del modulo 97
                // per verificare l'esito sequenziale dell'algoritmo devo applicarlo
                // ai segmenti in sequenza e progressivamente, usando come resto della parte
                // fin lì digerita il valore numerico
                while (ibanControlCode.Length > 6)
                {

                    int part = int.Parse(ibanControlCode.Substring(0, 6)) % 97;

                    ibanControlCode = part.ToString() + ibanControlCode.Substring(6);

                }
                int modulo = int.Parse(ibanControlCode) % 97;

                if (modulo != 1)
                {
                    raisedError = "Control code check";
                    return false;
                }

                // se l'algoritmo è ok vuol dire che il codice dell'IBAN è valido
                // lo restituisco, eventualmente posso riutilizzarlo in un secondo momento

                controlCode = ibanControlCode;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Esegue la codifica alfanumerica in numerica
        /// </summary>
        public static string GetIbanControlCode(string codiceIBAN)
        {
            StringBuilder sb = new StringBuilder();

            string res = codiceIBAN.Substring(4) + codiceIBAN.Substring(0, 4);
            for (int pos = 0; pos < res.Length; pos++)
            {
                char x = res[pos];
                int index = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(x);

                if (index == -1)
                {
                    throw new Exception("Caratteri non validi nella stringa");
                }

                sb.Append(index);
            }
            return sb.ToString();
        }
    }
}
