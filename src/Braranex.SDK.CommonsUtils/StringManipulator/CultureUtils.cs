/*
 * Converts language codes among ISO 639-1 two-letter, ISO 639-2/T and ISO 639-2/B three-letter
 * forms, and builds CultureInfo objects from them. The nested class holds no state. Three switch
 * tables map codes: two turn a T or B code into two letters, and the third turns two letters into
 * a B code. GetCulture checks the input length, maps the code to two letters and constructs a
 * CultureInfo, giving null when a table or the runtime does not know the code. ConvertLanguageName
 * starts from that culture and reads the output from CultureInfo properties or the B table.
 */
using System.Globalization;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Provide method for culture groping and manipulating
    /// </summary>
    public static class CultureUtils
    {
        #region Cache imp

        /// <summary>
        /// Describe language naming formats.
        /// </summary>
        public enum ISOLanguageNameFormats
        {
            /// <summary>
            /// See http://en.wikipedia.org/wiki/List_of_ISO_639-1_codes
            /// </summary>
            ISO639_1 = 0,
            /// <summary>
            /// True http://en.wikipedia.org/wiki/List_of_ISO_639-2_codes 
            /// </summary>
            ISO639_2T = 1,
            /// <summary>
            /// Bibliographic http://en.wikipedia.org/wiki/List_of_ISO_639-2_codes 
            /// </summary>
            ISO639_2B = 2
        }

        /// <summary>
        ///   Providing language name cache
        /// </summary>
        private static class LanguageNamesCache
        {
            /// <summary>
            /// Return language name into ISO639_2B foramt from from ISO639_1 
            /// </summary>
            /// <param name="isoLanguageCode"></param>
            /// <returns></returns>
            private static string GetIsoLanguageNameFrom6391To6392B(string isoLanguageCode)
            {
                // Empty input, as IsEmpty judges it, yields null before ToLower runs.
                if (isoLanguageCode.IsEmpty())
                    return null;
                // Stays null for any code with no case below, so an unknown two-letter code makes
                // the method return null.
                string culture = null;

                // The key is lower-cased first, so "DE" reaches the same case as "de" and gives
                // "ger".
                switch (isoLanguageCode.ToLower())
                {
                    // Each case maps one two-letter code to one B code. ConvertLanguageName uses
                    // the result only when ISO639_2B output is asked for.
                    case "ar": culture = "ara"; break;
                    case "bg": culture = "bul"; break;
                    case "ca": culture = "cat"; break;
                    case "cs": culture = "cze"; break;
                    case "da": culture = "dan"; break;
                    case "de": culture = "ger"; break;
                    case "el": culture = "gre"; break;
                    case "en": culture = "eng"; break;
                    case "es": culture = "spa"; break;
                    case "fi": culture = "fin"; break;
                    case "fr": culture = "fre"; break;
                    case "he": culture = "heb"; break;
                    case "hu": culture = "hun"; break;
                    case "is": culture = "ice"; break;
                    case "it": culture = "ita"; break;
                    case "ja": culture = "jpn"; break;
                    case "ko": culture = "kor"; break;
                    case "nl": culture = "dut"; break;
                    // Both "no" here and "nb" further down map to "nob", so this table is not
                    // one-to-one. The B-to-two-letter table turns "nob" back into "no" only, so
                    // "nb" round-trips to "no".
                    case "no": culture = "nob"; break;
                    case "pl": culture = "pol"; break;
                    case "pt": culture = "por"; break;
                    case "rm": culture = "roh"; break;
                    case "ro": culture = "rum"; break;
                    case "ru": culture = "rus"; break;
                    case "hr": culture = "hrv"; break;
                    case "sk": culture = "slo"; break;
                    case "sq": culture = "alb"; break;
                    case "sv": culture = "swe"; break;
                    case "th": culture = "tha"; break;
                    case "tr": culture = "tur"; break;
                    case "ur": culture = "urd"; break;
                    case "id": culture = "ind"; break;
                    case "uk": culture = "ukr"; break;
                    case "be": culture = "bel"; break;
                    case "sl": culture = "slv"; break;
                    case "et": culture = "est"; break;
                    case "lv": culture = "lav"; break;
                    case "lt": culture = "lit"; break;
                    case "tg": culture = "tgk"; break;
                    case "fa": culture = "per"; break;
                    case "vi": culture = "vie"; break;
                    case "hy": culture = "arm"; break;
                    case "az": culture = "aze"; break;
                    case "eu": culture = "baq"; break;
                    case "mk": culture = "mac"; break;
                    case "tn": culture = "tsn"; break;
                    case "xh": culture = "xho"; break;
                    case "zu": culture = "zul"; break;
                    case "af": culture = "afr"; break;
                    case "ka": culture = "geo"; break;
                    case "fo": culture = "fao"; break;
                    case "hi": culture = "hin"; break;
                    case "mt": culture = "mlt"; break;
                    case "se": culture = "sme"; break;
                    case "ga": culture = "gle"; break;
                    case "ms": culture = "may"; break;
                    case "kk": culture = "kaz"; break;
                    case "ky": culture = "kir"; break;
                    case "sw": culture = "swa"; break;
                    case "tk": culture = "tuk"; break;
                    case "uz": culture = "uzb"; break;
                    case "tt": culture = "tat"; break;
                    case "bn": culture = "bng"; break;
                    case "pa": culture = "pan"; break;
                    case "gu": culture = "guj"; break;
                    case "or": culture = "ori"; break;
                    case "ta": culture = "tam"; break;
                    case "te": culture = "tel"; break;
                    case "kn": culture = "kan"; break;
                    case "ml": culture = "mym"; break;
                    case "as": culture = "asm"; break;
                    case "mr": culture = "mar"; break;
                    case "sa": culture = "san"; break;
                    case "mn": culture = "mon"; break;
                    case "bo": culture = "tib"; break;
                    case "cy": culture = "wel"; break;
                    case "km": culture = "khm"; break;
                    case "lo": culture = "lao"; break;
                    case "gl": culture = "glg"; break;
                    case "si": culture = "sin"; break;
                    case "iu": culture = "iku"; break;
                    case "am": culture = "amh"; break;
                    case "ne": culture = "nep"; break;
                    case "fy": culture = "fry"; break;
                    case "ps": culture = "pus"; break;
                    case "dv": culture = "div"; break;
                    case "ha": culture = "hau"; break;
                    case "yo": culture = "yor"; break;
                    case "ba": culture = "bak"; break;
                    case "lb": culture = "ltz"; break;
                    case "kl": culture = "kal"; break;
                    case "ig": culture = "ibo"; break;
                    case "ii": culture = "iii"; break;
                    case "br": culture = "bre"; break;
                    case "ug": culture = "uig"; break;
                    case "mi": culture = "mao"; break;
                    case "oc": culture = "oci"; break;
                    case "co": culture = "cos"; break;
                    case "rw": culture = "kin"; break;
                    case "wo": culture = "wol"; break;
                    case "gd": culture = "gla"; break;
                    case "zh": culture = "chi"; break;
                    case "nn": culture = "nno"; break;
                    case "bs": culture = "bsb"; break;
                    case "nb": culture = "nob"; break;
                    case "sr": culture = "srp"; break;

                }
                // The value is null or one of the literals above; nothing checks it against
                // CultureInfo.
                return culture;
            }

            /// <summary>
            /// Return language name into ISO639_1 foramt from from ISO639_2T
            /// </summary>
            /// <param name="iso6392LanguageCode"></param>
            /// <returns></returns>
            private static string GetIsoLanguageNameFromIso6392TFormat(string iso6392LanguageCode)
            {
                // Empty input returns null here, as in the other two tables.
                if (iso6392LanguageCode.IsEmpty())
                    return null;
                string culture = null;
                // Keys are T codes. Where T and B codes differ, as with "deu" here and "ger" in
                // the B table, a code resolves only in its own table, so "ger" passed as ISO639_2T
                // maps to null.
                switch (iso6392LanguageCode.ToLower())
                {
                    case "ara": culture = "ar"; break;
                    case "bul": culture = "bg"; break;
                    case "cat": culture = "ca"; break;
                    case "ces": culture = "cs"; break;
                    case "dan": culture = "da"; break;
                    case "deu": culture = "de"; break;
                    case "ell": culture = "el"; break;
                    case "eng": culture = "en"; break;
                    case "spa": culture = "es"; break;
                    case "fin": culture = "fi"; break;
                    case "fra": culture = "fr"; break;
                    case "heb": culture = "he"; break;
                    case "hun": culture = "hu"; break;
                    case "isl": culture = "is"; break;
                    case "ita": culture = "it"; break;
                    case "jpn": culture = "ja"; break;
                    case "kor": culture = "ko"; break;
                    case "nld": culture = "nl"; break;
                    // "nob" gives "no" here as in the B table, which keeps the T and B tables in
                    // agreement for that code.
                    case "nob": culture = "no"; break;
                    case "pol": culture = "pl"; break;
                    case "por": culture = "pt"; break;
                    case "roh": culture = "rm"; break;
                    case "ron": culture = "ro"; break;
                    case "rus": culture = "ru"; break;
                    case "hrv": culture = "hr"; break;
                    case "slk": culture = "sk"; break;
                    case "sqi": culture = "sq"; break;
                    case "swe": culture = "sv"; break;
                    case "tha": culture = "th"; break;
                    case "tur": culture = "tr"; break;
                    case "urd": culture = "ur"; break;
                    case "ind": culture = "id"; break;
                    case "ukr": culture = "uk"; break;
                    case "bel": culture = "be"; break;
                    case "slv": culture = "sl"; break;
                    case "est": culture = "et"; break;
                    case "lav": culture = "lv"; break;
                    case "lit": culture = "lt"; break;
                    case "tgk": culture = "tg"; break;
                    case "fas": culture = "fa"; break;
                    case "vie": culture = "vi"; break;
                    case "hye": culture = "hy"; break;
                    case "aze": culture = "az"; break;
                    case "eus": culture = "eu"; break;
                    case "mkd": culture = "mk"; break;
                    case "tsn": culture = "tn"; break;
                    case "xho": culture = "xh"; break;
                    case "zul": culture = "zu"; break;
                    case "afr": culture = "af"; break;
                    case "kat": culture = "ka"; break;
                    case "fao": culture = "fo"; break;
                    case "hin": culture = "hi"; break;
                    case "mlt": culture = "mt"; break;
                    case "sme": culture = "se"; break;
                    case "gle": culture = "ga"; break;
                    case "msa": culture = "ms"; break;
                    case "kaz": culture = "kk"; break;
                    case "kir": culture = "ky"; break;
                    case "swa": culture = "sw"; break;
                    case "tuk": culture = "tk"; break;
                    case "uzb": culture = "uz"; break;
                    case "tat": culture = "tt"; break;
                    case "bng": culture = "bn"; break;
                    case "pan": culture = "pa"; break;
                    case "guj": culture = "gu"; break;
                    case "ori": culture = "or"; break;
                    case "tam": culture = "ta"; break;
                    case "tel": culture = "te"; break;
                    case "kan": culture = "kn"; break;
                    case "mym": culture = "ml"; break;
                    case "asm": culture = "as"; break;
                    case "mar": culture = "mr"; break;
                    case "san": culture = "sa"; break;
                    case "mon": culture = "mn"; break;
                    case "tib": culture = "bo"; break;
                    case "cym": culture = "cy"; break;
                    case "khm": culture = "km"; break;
                    case "lao": culture = "lo"; break;
                    case "glg": culture = "gl"; break;
                    case "sin": culture = "si"; break;
                    case "iku": culture = "iu"; break;
                    case "amh": culture = "am"; break;
                    case "nep": culture = "ne"; break;
                    case "fry": culture = "fy"; break;
                    case "pus": culture = "ps"; break;
                    case "div": culture = "dv"; break;
                    case "hau": culture = "ha"; break;
                    case "yor": culture = "yo"; break;
                    case "bak": culture = "ba"; break;
                    case "ltz": culture = "lb"; break;
                    case "kal": culture = "kl"; break;
                    case "ibo": culture = "ig"; break;
                    case "iii": culture = "ii"; break;
                    case "bre": culture = "br"; break;
                    case "uig": culture = "ug"; break;
                    case "mri": culture = "mi"; break;
                    case "oci": culture = "oc"; break;
                    case "cos": culture = "co"; break;
                    case "kin": culture = "rw"; break;
                    case "wol": culture = "wo"; break;
                    case "gla": culture = "gd"; break;
                    case "zho": culture = "zh"; break;
                    case "nno": culture = "nn"; break;
                    case "bsb": culture = "bs"; break;
                    case "srp": culture = "sr"; break;
                }
                // Null for any three-letter code without a case; GetCulture turns that into a null
                // culture.
                return culture;
            }

            /// <summary>
            /// Return language name into ISO639_1 foramt from from ISO639_2B
            /// </summary>
            /// <param name="iso6392BLanguageCode"></param>
            /// <returns></returns>
            private static string GetIsoLanguageNameFromIso6392BFormat(string iso6392BLanguageCode)
            {
                if (iso6392BLanguageCode.IsEmpty())
                    return null;
                string culture = null;

                // Codes that are the same in both forms, such as "eng", appear in this table and
                // the T table with the same two-letter result. Codes that differ, such as "fre",
                // "chi" and "wel", are found only here.
                switch (iso6392BLanguageCode.ToLower())
                {
                    case "ara": culture = "ar"; break;
                    case "bul": culture = "bg"; break;
                    case "cat": culture = "ca"; break;
                    case "cze": culture = "cs"; break;
                    case "dan": culture = "da"; break;
                    case "ger": culture = "de"; break;
                    case "gre": culture = "el"; break;
                    case "eng": culture = "en"; break;
                    case "spa": culture = "es"; break;
                    case "fin": culture = "fi"; break;
                    case "fre": culture = "fr"; break;
                    case "heb": culture = "he"; break;
                    case "hun": culture = "hu"; break;
                    case "ice": culture = "is"; break;
                    case "ita": culture = "it"; break;
                    case "jpn": culture = "ja"; break;
                    case "kor": culture = "ko"; break;
                    case "dut": culture = "nl"; break;
                    case "nob": culture = "no"; break;
                    case "pol": culture = "pl"; break;
                    case "por": culture = "pt"; break;
                    case "roh": culture = "rm"; break;
                    case "rum": culture = "ro"; break;
                    case "rus": culture = "ru"; break;
                    case "hrv": culture = "hr"; break;
                    case "slo": culture = "sk"; break;
                    case "alb": culture = "sq"; break;
                    case "swe": culture = "sv"; break;
                    case "tha": culture = "th"; break;
                    case "tur": culture = "tr"; break;
                    case "urd": culture = "ur"; break;
                    case "ind": culture = "id"; break;
                    case "ukr": culture = "uk"; break;
                    case "bel": culture = "be"; break;
                    case "slv": culture = "sl"; break;
                    case "est": culture = "et"; break;
                    case "lav": culture = "lv"; break;
                    case "lit": culture = "lt"; break;
                    case "tgk": culture = "tg"; break;
                    case "per": culture = "fa"; break;
                    case "vie": culture = "vi"; break;
                    case "arm": culture = "hy"; break;
                    case "aze": culture = "az"; break;
                    case "baq": culture = "eu"; break;
                    case "mac": culture = "mk"; break;
                    case "tsn": culture = "tn"; break;
                    case "xho": culture = "xh"; break;
                    case "zul": culture = "zu"; break;
                    case "afr": culture = "af"; break;
                    case "geo": culture = "ka"; break;
                    case "fao": culture = "fo"; break;
                    case "hin": culture = "hi"; break;
                    case "mlt": culture = "mt"; break;
                    case "sme": culture = "se"; break;
                    case "gle": culture = "ga"; break;
                    case "may": culture = "ms"; break;
                    case "kaz": culture = "kk"; break;
                    case "kir": culture = "ky"; break;
                    case "swa": culture = "sw"; break;
                    case "tuk": culture = "tk"; break;
                    case "uzb": culture = "uz"; break;
                    case "tat": culture = "tt"; break;
                    case "bng": culture = "bn"; break;
                    case "pan": culture = "pa"; break;
                    case "guj": culture = "gu"; break;
                    case "ori": culture = "or"; break;
                    case "tam": culture = "ta"; break;
                    case "tel": culture = "te"; break;
                    case "kan": culture = "kn"; break;
                    case "mym": culture = "ml"; break;
                    case "asm": culture = "as"; break;
                    case "mar": culture = "mr"; break;
                    case "san": culture = "sa"; break;
                    case "mon": culture = "mn"; break;
                    case "tib": culture = "bo"; break;
                    case "wel": culture = "cy"; break;
                    case "khm": culture = "km"; break;
                    case "lao": culture = "lo"; break;
                    case "glg": culture = "gl"; break;
                    case "sin": culture = "si"; break;
                    case "iku": culture = "iu"; break;
                    case "amh": culture = "am"; break;
                    case "nep": culture = "ne"; break;
                    case "fry": culture = "fy"; break;
                    case "pus": culture = "ps"; break;
                    case "div": culture = "dv"; break;
                    case "hau": culture = "ha"; break;
                    case "yor": culture = "yo"; break;
                    case "bak": culture = "ba"; break;
                    case "ltz": culture = "lb"; break;
                    case "kal": culture = "kl"; break;
                    case "ibo": culture = "ig"; break;
                    case "iii": culture = "ii"; break;
                    case "bre": culture = "br"; break;
                    case "uig": culture = "ug"; break;
                    case "mao": culture = "mi"; break;
                    case "oci": culture = "oc"; break;
                    case "cos": culture = "co"; break;
                    case "kin": culture = "rw"; break;
                    case "wol": culture = "wo"; break;
                    case "gla": culture = "gd"; break;
                    case "chi": culture = "zh"; break;
                    case "nno": culture = "nn"; break;
                    case "bsb": culture = "bs"; break;
                    case "srp": culture = "sr"; break;
                }
                // This table has one fewer entry than the two-letter-to-B table because nothing
                // maps back to "nb". A change to a language here needs the matching change in that
                // table so ISO639_2B input with ISO639_2B output returns the code it was given.
                return culture;
            }

            /// <summary>
            /// Convert to correct 2 letters culture output 
            /// </summary>
            /// <param name="languageName"></param>
            /// <param name="inputlanguageNameFormat"></param>
            /// <param name="outputLanguageNameFormat"></param>
            /// <returns></returns>
            public static string ConvertLanguageName(string languageName, ISOLanguageNameFormats inputlanguageNameFormat, ISOLanguageNameFormats outputLanguageNameFormat)
            {
                //Get the correct culture info 
                var inputCulture = GetCulture(languageName, inputlanguageNameFormat);

                // GetCulture has already checked the length and mapped and built the culture. It
                // throws ArgumentException for a wrong length or an unknown format value. A null
                // here means the table had no entry or the runtime rejected the code.
                if (inputCulture == null)
                    return null;

                // Rebuilds the culture from the same two-letter code GetCulture used, so the
                // result matches the one just obtained.
                switch (inputlanguageNameFormat)
                {
                    // For ISO639_1 the input string is used as given; GetCulture has already
                    // checked it is two characters long.
                    case ISOLanguageNameFormats.ISO639_1:
                        inputCulture = new CultureInfo(languageName);
                        break;
                    // For T input the T table lookup runs again; GetCulture succeeded, so it finds
                    // the same two-letter code.
                    case ISOLanguageNameFormats.ISO639_2T:
                        inputCulture = new CultureInfo(GetIsoLanguageNameFromIso6392TFormat(languageName));
                        break;
                    // For B input the B table lookup runs again, giving the same two-letter code.
                    case ISOLanguageNameFormats.ISO639_2B:
                        inputCulture = new CultureInfo(GetIsoLanguageNameFromIso6392BFormat(languageName));
                        break;
                }

                if (inputCulture == null)
                    return null;

                //Convert to output
                string outputLanguageName = null;
                // Example: "ger" as ISO639_2B with ISO639_1 output maps to "de", builds the "de"
                // culture and returns its TwoLetterISOLanguageName, "de".
                switch (outputLanguageNameFormat)
                {
                    case ISOLanguageNameFormats.ISO639_1:
                        outputLanguageName = inputCulture.TwoLetterISOLanguageName;
                        break;
                    // The T output comes from the runtime's ThreeLetterISOLanguageName, not from
                    // the T table.
                    case ISOLanguageNameFormats.ISO639_2T:
                        outputLanguageName = inputCulture.ThreeLetterISOLanguageName;
                        break;
                    // The B output goes through the two-letter-to-B table. "deu" as ISO639_2T
                    // becomes "de", and the table turns "de" into "ger". A two-letter name missing
                    // from that table gives null.
                    case ISOLanguageNameFormats.ISO639_2B:
                        outputLanguageName = GetIsoLanguageNameFrom6391To6392B(inputCulture.TwoLetterISOLanguageName);
                        break;
                }

                // Null when outputLanguageNameFormat is none of the three enum values, since no
                // case assigns it.
                return outputLanguageName;

            }

            /// <summary>
            /// Return the culture matching the given language name
            /// </summary>
            /// <param name="languageName">Two or three letters culture name</param>
            /// <param name="inputlanguageNameFormat"></param>
            /// <returns></returns>
            public static System.Globalization.CultureInfo GetCulture(string languageName, ISOLanguageNameFormats inputlanguageNameFormat)
            {
                System.Globalization.CultureInfo res = null;

                var parsedString = "";
                // Each format checks the exact length first and throws ArgumentException
                // otherwise, so input of the wrong length never reaches the tables or CultureInfo.
                switch (inputlanguageNameFormat)
                {
                    case ISOLanguageNameFormats.ISO639_1:
                        if (languageName.IsEmpty() || languageName.Length != 2)
                            throw new System.ArgumentException("Expected input language code was ISO 639-1 that must be 1 chars lenght");
                        // A two-letter code is passed on unchanged and checked against no table;
                        // only the CultureInfo constructor below decides whether it is known.
                        parsedString = languageName;
                        break;
                    case ISOLanguageNameFormats.ISO639_2T:
                        if (languageName.IsEmpty() || languageName.Length != 3)
                            throw new System.ArgumentException("Expected input language code was ISO 639-2T that must be 3 chars lenght");
                        // A T code missing from the table leaves parsedString null.
                        parsedString = GetIsoLanguageNameFromIso6392TFormat(languageName);
                        break;
                    case ISOLanguageNameFormats.ISO639_2B:
                        if (languageName.IsEmpty() || languageName.Length != 3)
                            throw new System.ArgumentException("Expected input language code was ISO 639-B that must be 3 chars lenght");
                        // Likewise, a B code missing from the B table leaves parsedString null.
                        parsedString = GetIsoLanguageNameFromIso6392BFormat(languageName);
                        break;
                    // Enum values outside the three defined ones throw instead of returning null.
                    default:
                        throw new System.ArgumentException("Unsupported language format");
                }

                // When IsEmpty reports the mapped code empty, null is returned without trying
                // CultureInfo.
                if (parsedString.IsEmpty())
                    return null;

                try
                {
                    // CultureInfo throws CultureNotFoundException for a name the runtime does not
                    // know. The catch below swallows it, so res stays null and the caller gets
                    // null instead of an exception.
                    res = new System.Globalization.CultureInfo(parsedString);
                }
                catch (System.Globalization.CultureNotFoundException)
                {
                    // sometimes the language code is valid according to the standard, but the .NET Framework
                    // doesn't support it
                }

                return res;

            }

        }


        #endregion

        /// <summary>
        /// Return language name  convertend to a native format
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="outputLanguageNameFormat"></param>
        /// <returns></returns>
        public static string GetLanguageName(System.Globalization.CultureInfo culture, ISOLanguageNameFormats outputLanguageNameFormat)
        {
            // A null culture gives null instead of an exception.
            if (culture == null)
                return null;

            // The culture's TwoLetterISOLanguageName goes in as ISO 639-1, so GetCulture's length
            // check applies: a name that is not exactly two characters long makes this call throw
            // ArgumentException.
            return LanguageNamesCache.ConvertLanguageName(culture.TwoLetterISOLanguageName, ISOLanguageNameFormats.ISO639_1, outputLanguageNameFormat);
        }

        /// <summary>
        /// Return new CultureInfo matching the given culture.
        /// </summary>
        /// <param name="languageName">Culture name. It cannot be null or empty</param>
        /// <param name="inputNameFormat">Culture name format</param>
        /// <returns></returns>
        public static System.Globalization.CultureInfo GetNewFromISOLanguageName(string languageName, ISOLanguageNameFormats inputNameFormat)
        {
            // Empty input fails here, before GetCulture's length checks.
            if (languageName.IsEmpty())
                throw new System.ArgumentException("languageName parameter cannot be null or empty");

            // Unknown codes and codes the runtime rejects come back as null; a wrong length or an
            // unsupported format throws ArgumentException.
            return LanguageNamesCache.GetCulture(languageName, inputNameFormat);
        }

    }
}
