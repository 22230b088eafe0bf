using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Funzioni di supporto a gestitione file
    /// </summary>
    public static class FilesUtils
    {
        /// <summary>
        /// Tipi di miura dei file
        /// </summary>
        public enum FileSizeFormats
        {
            /// <summary>
            /// Byte
            /// </summary>
            B,
            /// <summary>
            /// Kilobyte
            /// </summary>
            Kb,
            /// <summary>
            /// Megabyte
            /// </summary>
            Mb,
            /// <summary>
            /// Gigabyte
            /// </summary>
            Gb, 
        }

        /// <summary>
        /// Tipologie di formattazione dei nomi di file
        /// </summary>
        public enum NotExistentFileNameIdentifiers
        {
            /// <summary>
            /// Utilizza il GUID come identificativo
            /// </summary>
            ByGuid = 1,
            /// <summary>
            /// Utilizza il valori numeri crescenti come identificativo
            /// </summary>
            ByIndex,
            /// <summary>
            /// Utilizza un indice crescente a sei cifre tipo  00010
            /// </summary>
            BySixDigitIndex = 9,
            /// <summary>
            /// Utilizza un indice crescente a sette cifre tipo  0000001
            /// </summary>
            BySevenDigitIndex = 10
        }

        /// <summary>
        /// Esegue la verifica della validità del nome che si vuole dare a un file
        /// </summary>
        /// <param name="FileName">Nome del file da verificare</param>
        /// <returns>Restituisce true nel caso in cui il nome del file sia corretto</returns>
        public static bool CheckNameValidity(string FileName)
        {
            if (FileName.IsEmpty())
            {
                return false;
            }

            char[] invalidFileName = System.IO.Path.GetInvalidFileNameChars();

            foreach (char c in FileName.ToCharArray())
            {
                foreach (char ic in invalidFileName)
                {
                    if (c == ic)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Calcolo un nome di file a partire da un prefisso ed estensione.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid e infine l'estensione del file
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso del file</param>
        /// <param name="extension">Estensione del file</param>
        /// <returns>Restituisce un nome di file non esistente all'interno della directory indicata</returns>
        public static string GetNotExistentFileName(string basePath, string prefix, string extension)
        {
            return GetNotExistentFileName(basePath, prefix, string.Empty, extension, NotExistentFileNameIdentifiers.ByGuid);
        }

        /// <summary>
        /// Calcolo un nome di file a partire da un prefisso, suffisso ed estensione di un file.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid, poi il suffisso e infine l'estensione del file
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso del file</param>
        /// <param name="suffix">Suffisso del file</param>
        /// <param name="extension">Estensione del file</param>
        /// <param name="identifierType">Tipo di identificativo da aggiungere nelle ricerche</param>
        /// <returns>Restituisce un nome di file non esistente all'interno della directory indicata</returns>
        public static string GetNotExistentFileName(string basePath, string prefix, string suffix, string extension, NotExistentFileNameIdentifiers identifierType)
        {
            if (prefix.IsEmpty()) {
                prefix = string.Empty;
            }

            if (suffix.IsEmpty()) {
                suffix = string.Empty;
            }

            if (extension.IsEmpty()) {
                extension = string.Empty;
            }

            extension = extension.Trim('.');

            // definisco un primo id
            string id = GetNotExistentFileNameIdentifier(null, identifierType);
            // formo il nome del file impacchettando gli elementi ricevuti assieme all'id appena generato
            string fileName = string.Format("{0}{1}{2}.{3}", prefix, id, suffix, extension);

            // finchè il nome file è già in uso continuo a ciclare generandone uno nuovo
            while (File.Exists(PathsUtils.CombineWinPath(basePath ,fileName)))
            {
                id = GetNotExistentFileNameIdentifier(id, identifierType);
                fileName = string.Format("{0}{1}{2}.{3}", prefix, id, suffix, extension);
            }

            return fileName;

        }

        /// <summary>
        /// Calcolo un percorso di file a partire da un prefisso, suffisso ed estensione di un file.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid, poi il suffisso e infine l'estensione del file
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso del file</param>
        /// <param name="suffix">Suffisso del file</param>
        /// <param name="extension">Estensione del file</param>
        /// <param name="identifierType">Tipo di identificativo da aggiungere nelle ricerche</param>
        /// <returns>Restituisce un percorso di file non esistente all'interno della directory indicata</returns>
        public static string GetNotExistentFilePath(string basePath, string prefix, string suffix, string extension, NotExistentFileNameIdentifiers identifierType)
        {
            return PathsUtils.CombineWinPath(basePath, GetNotExistentFileName(basePath, prefix, suffix, extension, identifierType));
        }

        /// <summary>
        /// Metodo di supporto alla ricerca di un nome di file non esistente, viene generato
        /// il successivo identificativo sulla base della stringa ricevuta e del tipo di identificativo richiesto.
        /// </summary>
        /// <param name="previousValue">Valore precedente o null in caso non sia stato generato nessun identificativo</param>
        /// <param name="identifierType">Tipo di identificativo da generare</param>
        /// <returns>Restituisce la stringa con il nuovo identificativo generato</returns>
        private static string GetNotExistentFileNameIdentifier(string previousValue, NotExistentFileNameIdentifiers identifierType)
        {
            int index = 1;
            string id = string.Empty;

            switch (identifierType)
            {
                case NotExistentFileNameIdentifiers.ByGuid:
                    id = Guid.NewGuid().ToString().ToUpper();
                    break;
                case NotExistentFileNameIdentifiers.ByIndex:

                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue, out index) == false)
                    {
                        index = 0;
                    }

                    id = (index + 1).ToString();
                    break;
                case NotExistentFileNameIdentifiers.BySixDigitIndex:
                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue.TrimStart('0'), out index) == false)
                    {
                        index = 0;
                    }

                    string chars = new string('0', 6 - (index + 1).ToString().Length);

                    id = chars + (index + 1).ToString();
                    break;
                case NotExistentFileNameIdentifiers.BySevenDigitIndex:
                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue.TrimStart('0'), out index) == false)
                    {
                        index = 0;
                    }

                    string chars2 = new string('0', 7 - (index + 1).ToString().Length);

                    id = chars2 + (index + 1).ToString();
                    break;
            }

            return id;
        }

        /// <summary>
        /// Calcolo un nome di file a partire da un prefisso ed estensione inusato
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid e poi l'estensione. 
        /// Quindi viene controllato che ilnome non sia stato ancora utilizzato
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso del file da usare come base del nuovo nome</param>
        /// <param name="extension">Estensione del file, al nuovo nome viene aggiunta l'estensione</param>
        /// <returns>Restituisce un nome di file non in uso all'interno della directory specificata</returns>
        public static string GetNotInUseFileName(string basePath, string prefix, string extension)
        {
            return GetNotInUseFileName(basePath, prefix, string.Empty, extension, NotExistentFileNameIdentifiers.ByGuid);
        }

        /// <summary>
        /// Calcolo un nome di file a partire da un prefisso, suffisso ed estensione di un file.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid, poi il suffisso e infine l'estensione del file
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso del file</param>
        /// <param name="suffix">Suffisso del file</param>
        /// <param name="extension">Estensione del file</param>
        /// <param name="identifierType">Tipo di identificativo da aggiungere nelle ricerche</param>
        /// <returns>Restituisce un nome di file non utilizzato all'interno della directory indicata</returns>
        public static string GetNotInUseFileName(string basePath, string prefix, string suffix, string extension, NotExistentFileNameIdentifiers identifierType)
        {
            if (prefix.IsEmpty()) {
                prefix = string.Empty;
            }

            if (suffix.IsEmpty()) {
                suffix = string.Empty;
            }

            if (extension.IsEmpty()) {
                extension = string.Empty;
            }

            extension = extension.Trim('.');

            // definisco un primo id
            string id = GetNotExistentFileNameIdentifier(null, identifierType);
            // formo il nome del file impacchettando gli elementi ricevuti assieme all'id appena generato
            string fileName = string.Format("{0}{1}{2}.{3}", prefix, id, suffix, extension);

            // finchè il nome file è già in uso continuo a ciclare generandone uno nuovo
            while (CheckIfFileIsInUse(PathsUtils.CombineWinPath(basePath, fileName)))
            {
                id = GetNotExistentFileNameIdentifier(id, identifierType);
                fileName = string.Format("{0}{1}{2}.{3}", prefix, id, suffix, extension);
            }

            return fileName;
        }

        /// <summary>
        /// Controlla la disponibilità di un file;
        /// Il file viene cercato per percorso completo
        /// </summary>
        /// <param name="filePath">Percorso del file</param>
        /// <returns>Restituisce true nel caso in cui il file esiste ed è impossibile eseguirvici scrivere sopra</returns>
        public static bool CheckIfFileIsInUse(string filePath)
        {
            if (File.Exists(filePath) == false) {
                return false;
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, true))
                {
                    
                }
                return false;
            }
            catch 
            {
                return true;
            }
        }

        /// <summary>
        /// Controlla se il file è stato eliminato
        /// </summary>
        /// <param name="filePath">Percorso al file</param>
        /// <returns>Restituisce true nel caso in cui il file è stato eliminato</returns>
        public static bool TryToDelete(string filePath)
        {
            return TryToDelete(filePath, false);
        }

        /// <summary>
        /// Controlla se il file è stato eliminato
        /// </summary>
        /// <param name="filePath">Percorso al file</param>
        /// <param name="force">Indica se eseguire un tentativo forzato nel caso in cui il file sia readonly</param>
        /// <returns>Restituisce true nel caso in cui il file è stato eliminato</returns>
        public static bool TryToDelete(string filePath, bool force)
        {
            if (filePath.IsEmpty()) {
                return true;
            }

            if (File.Exists(filePath) == false) {
                return true;
            }

            try
            {
                // se devo forzare tento di passare al file i normali attributi di utilizzo
                if (force) {
                    TryToSetAttributes(filePath, FileAttributes.Normal);
                }

                // cancello il file
                File.Delete(filePath);

                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Controlla se i file sono stati eliminati
        /// </summary>
        /// <param name="filesPaths">Percorsi ai file</param>
        /// <param name="force">Indica se eseguire un tentativo forzato nel caso in cui il file sia readonly</param>
        /// <returns>Restituisce true nel caso in cui il file è stato eliminato</returns>
        public static bool TryToDelete(string[] filesPaths, bool force)
        {
            if (filesPaths == null || filesPaths.Length == 0) {
                return true;
            }

            try
            {
                foreach (string filePath in filesPaths)
                {
                    if (filePath.IsEmpty() == false && File.Exists(filePath))
                    {
                        // se devo forzare tento di passare al file i normali attributi di utilizzo
                        if (force)
                        {
                            TryToSetAttributes(filePath, FileAttributes.Normal);
                        }

                        // cancello il file
                        File.Delete(filePath);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Esegue il tentativo di impostazione degli attributi specificati
        /// </summary>
        /// <param name="filePath">Percorso del file</param>
        /// <param name="attributes">Attributi da impostare</param>
        /// <returns>Restituisce true nel caso in cui sia stato possibile eseguire l'impostazione</returns>
        public static bool TryToSetAttributes(string filePath, FileAttributes attributes)
        {
            if (File.Exists(filePath) == false) {
                return false;
            }

            try
            {
                File.SetAttributes(filePath, attributes);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Esegue la copia del file nella direcotry
        /// </summary>
        /// <param name="sourceFile">Percorso del file</param>
        /// <param name="destinationDir">Percorso della directory</param>
        /// <param name="overwrite">Indica se eseguire un tentativo forzato di sovrascrittura nel caso in cui il file esista già</param>
        /// <returns>Restituisce true nel caso in cui la copia è avvenuta con successo</returns>
        public static bool CopyTo(string sourceFile, string destinationDir, bool overwrite)
        {
            return CopyTo(sourceFile, destinationDir, false, overwrite, false);
        }

        /// <summary>
        /// Esegue la copia del file nella direcotry
        /// </summary>
        /// <param name="sourceFile">Percorso del file</param>
        /// <param name="destinationDir">Percorso della directory</param>
        /// <param name="createDestination">Indica se la directory di destinazione debba essere creata</param>
        /// <param name="overwrite">Indica se eseguire un tentativo forzato di sovrascrittura nel caso in cui il file esista già</param>
        /// <param name="resetAttribs">Indica se resettare gli attributi già presenti nel file all'atto della copia</param>
        /// <returns>Restituisce true nel caso in cui la copia è avvenuta con successo</returns>
        public static bool CopyTo(string sourceFile, string destinationDir, bool createDestination, bool overwrite, bool resetAttribs)
        {
            return CopyTo(sourceFile, destinationDir, createDestination, overwrite, resetAttribs, null);
        }

        /// <summary>
        /// Esegue la copia del file nella direcotry
        /// </summary>
        /// <param name="sourceFile">Percorso del file</param>
        /// <param name="destinationDir">Percorso della directory</param>
        /// <param name="createDestination">Indica se la directory di destinazione debba essere creata</param>
        /// <param name="overwrite">Indica se eseguire un tentativo forzato di sovrascrittura nel caso in cui il file esista già</param>
        /// <param name="attribMask">Attributi da applicare al file dopo che è stato copiato nella destinazione</param>
        /// <returns>Restituisce true nel caso in cui la copia è avvenuta con successo</returns>
        public static bool CopyTo(string sourceFile, string destinationDir, bool createDestination, bool overwrite, string attribMask)
        {
            return CopyTo(sourceFile, destinationDir, createDestination, overwrite, false, attribMask);
        }

        /// <summary>
        /// Esegue la copia del file nella direcotry
        /// </summary>
        /// <param name="sourceFile">Percorso del file</param>
        /// <param name="destinationDir">Percorso della directory</param>
        /// <param name="createDestination">Indica se la directory di destinazione debba essere creata</param>
        /// <param name="overwrite">Indica se eseguire un tentativo forzato di sovrascrittura nel caso in cui il file esista già</param>
        /// <param name="resetAttribs">Indica se resettare gli attributi già presenti nel file all'atto della copia</param>
        /// <param name="attribMask">Attributi da applicare al file dopo che è stato copiato nella destinazione</param>
        /// <returns>Restituisce true nel caso in cui la copia è avvenuta con successo</returns>
        public static bool CopyTo(string sourceFile, string destinationDir, bool createDestination, bool overwrite, bool resetAttribs, string attribMask)
        {
            FileInfo s = new FileInfo(sourceFile);
            DirectoryInfo d = new DirectoryInfo(destinationDir);
            FileInfo destinationFile = new FileInfo(PathsUtils.CombineWinPath(destinationDir, s.Name));

            // se il file sorgente non esiste restituisco false
            if (s.Exists == false) {
                return false;
            }

            // se la directoy di destinazione non esiste e non devo crearla restituisco false
            if (d.Exists == false && createDestination == false) {
                return false;
            }

            // se la directory non esiste procedo a crearla
            if (d.Exists == false && createDestination)
            {
                d.Create();
                d.Refresh();
            }

            // se il file all'interno della directory di destinazione esiste ma non posso fare overwrite restituisco false
            if (destinationFile.Exists == true && overwrite == false) {
                return false;
            }

            // se il file di destinazione esiste e posso fare overwrite lo elimino
            if (destinationFile.Exists && overwrite)
            {
                destinationFile.Attributes = FileAttributes.Normal;
                destinationFile.Delete();
                destinationFile.Refresh();
            }

            s.CopyTo(destinationFile.FullName, overwrite);

            if (attribMask.IsEmpty() == false || resetAttribs) {
                SetAttributes(destinationFile.FullName, attribMask, resetAttribs);
            }

            return true;
        }

        /// <summary>
        /// Applica al file specificato gli attributi ricevuti
        /// </summary>
        /// <param name="filePath">Percorso al file</param>
        /// <param name="attribMask">Attributi da applicare</param>
        /// <returns>Restituisce true nel caso in cui l'applicazione è avvenuta con successo</returns>
        public static bool SetAttributes(string filePath, string attribMask)
        {
            return SetAttributes(filePath, attribMask, false);
        }

        /// <summary>
        /// Applica al file specificato gli attributi ricevuti
        /// </summary>
        /// <param name="filePath">Percorso al file</param>
        /// <param name="attribMask">Attributi da applicare</param>
        /// <param name="resetBeforeApply">Indica se resettare gli attributi del file prima dell'applicazione dei nuovi</param>
        /// <returns>Restituisce true nel caso in cui l'applicazione è avvenuta con successo</returns>
        public static bool SetAttributes(string filePath, string attribMask, bool resetBeforeApply)
        {

            FileInfo f = new FileInfo(filePath);

            // se il file non esiste restituisco false
            if (f.Exists == false) {
                return false;
            }

            // se devo eseguire il rese degli attributi esistenti nel file eseguo ora
            if (resetBeforeApply) {
                f.Attributes = FileAttributes.Normal;
            }

            // se non specifiato nessun attributo restituisco true
            if (attribMask.IsEmpty()) {
                return true;
            }

            // separo le singole direttive di attributo
            string newMask = attribMask.Replace(" ", "").Replace("-", ",-").Replace("+", ",+");
            string[] maskToApply = newMask.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

            List<FileAttributes> positives = new List<FileAttributes>();
            List<FileAttributes> negatives = new List<FileAttributes>();

            foreach (string mask in maskToApply)
            {
                if (mask.Length != 2) {
                    throw new ArgumentException("Maschera degli attributi non valida");
                }

                FileAttributes attrib = FileAttributes.Normal;

                switch (mask.Substring(1, 1).ToLower())
                {
                    case "r":
                        attrib = FileAttributes.ReadOnly;
                        break;
                    case "a":
                        attrib = FileAttributes.Archive;
                        break;
                    case "s":
                        attrib = FileAttributes.System;
                        break;
                    case "h":
                        attrib = FileAttributes.Hidden;
                        break;
                    case "i":
                        attrib = FileAttributes.NotContentIndexed;
                        break;
                    default:
                        throw new ArgumentException("Maschera degli attributi non valida");
                }

                if (mask.Substring(0, 1) == "+")
                {
                    positives.Add(attrib);
                }
                else if (mask.Substring(0, 1) == "-")
                {
                    negatives.Add(attrib);
                }
                else 
                {
                    throw new ArgumentException("Maschera degli attributi non valida");
                }
            }

            FileAttributes res = f.Attributes;

            // rimuovo gli attributi di tipo negativo

            foreach (FileAttributes fa in negatives)
            {
                res = res & ~fa;
            }

            // aggiungo gli attributi di tipo postivo

            foreach (FileAttributes fa in positives)
            {
                res |= fa;
            }

            f.Attributes = res;

            return true;
        }

        /// <summary>
        /// Ricostruisce un file binario di tipo stream ricevendo il percorso di creazione e il contenuto binario del file da ricreare
        /// </summary>
        /// <param name="filePath">Percorso al file da ricreare</param>
        /// <param name="fileContent">Contenuto binario del file da ricreare</param>
        public static void CreateFile(string filePath, byte[] fileContent)
        {

            FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            fs.Write(fileContent, 0, fileContent.Length);
            fs.Close();
        }

        /// <summary>
        /// Restituisce il tipo di codifica usata in un file testuale di tipo sorgente
        /// </summary>
        /// <param name="filename">percorso de file</param>
        /// <returns>Restituisce la codifica del file</returns>
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76)
            {
                return Encoding.UTF7;
            }
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
            {
                return Encoding.UTF8;
            }
            if (bom[0] == 0xff && bom[1] == 0xfe)
            {
                return Encoding.Unicode; //UTF-16LE
            }
            if (bom[0] == 0xfe && bom[1] == 0xff)
            {
                return Encoding.BigEndianUnicode; //UTF-16BE
            }
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
            {
                return new UTF32Encoding(true, true); //UTF-32BE
            }
            return Encoding.ASCII;
        }

        /// <summary>
        /// Restitiusce la dimensione di un file in byte a partire da una stringa che la rappresenta e dalla miura
        /// </summary>
        /// <param name="FileSize">Espressione della dimensione tipo 23Mb</param>
        /// <returns>Restituisce il valore trovato se l'espressione era corretta</returns>
        public static ulong GetFileSizeInBytes(string FileSize)
        {
            ulong value = 0;
            FileSizeFormats FileSizeFormat = FileSizeFormats.Mb;  //mb di default

            if (FileSize == null || FileSize.Trim().Length == 0) {
                throw new ArgumentException("FileSize parameter cannot be null or empty");
            }

            char[] Ch = FileSize.ToCharArray();
            int Pos = -1;
            for (int i = 0; i < Ch.Length; i++)
            {
                if (!Char.IsDigit(Ch[i]))
                {
                    //char is not a digit
                    Pos = i;
                    break;
                }
            }
            string valString;
            string formatString;

            if (Pos < 0)
            {
                //is just a number
                valString = FileSize;
                formatString = "Mb";  //default
            }
            else
            {
                valString = FileSize.Substring(0, Pos).Trim();
                formatString = FileSize.Substring(Pos, FileSize.Length - Pos).Trim();
            }

            if (!UInt64.TryParse(valString, out value))
            {
                throw new ArgumentException("Invalid size exception");
            }

            //UMnit Misure
            switch (formatString.ToLower())
            {
                case "b":
                    FileSizeFormat = FileSizeFormats.B;
                    break;
                case "kb":
                    FileSizeFormat = FileSizeFormats.Kb;
                    break;
                case "mb":
                    FileSizeFormat = FileSizeFormats.Mb;
                    break;
                case "gb":
                    FileSizeFormat = FileSizeFormats.Gb;
                    break;
                default:
                    throw new ArgumentException("Invalid size format exception");
            }

            return GetFileSizeInBytes(value, FileSizeFormat);
        }

        /// <summary>
        /// Restitiusce la dimensione di un file in byte a partire da una stringa che la rappresenta e dalla miura
        /// </summary>
        /// <param name="FileSize">Espressione della dimensione tipo 23Mb</param>
        /// <param name="FileSizeFormat">Formato della misura Byte, Kilobyte, Megabyte, Gigabyte</param>
        /// <returns>Restituisce il valore digerito</returns>
        public static ulong GetFileSizeInBytes(ulong FileSize, FileSizeFormats FileSizeFormat)
        {

            if (FileSize <= 0)
            {
                return 0;
            }

            switch (FileSizeFormat)
            {
                case FileSizeFormats.B:
                    return FileSize;

                case FileSizeFormats.Kb:
                    return FileSize * 1024;

                case FileSizeFormats.Mb:
                    return (FileSize * (ulong)Math.Pow(1024, 2));

                case FileSizeFormats.Gb:
                    return (FileSize * (ulong)Math.Pow(1024, 3));
            }

            throw new Exception("Unsupported file size format");
        }
    }
}
