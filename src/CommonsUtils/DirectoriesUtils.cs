using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Classe di utilità per le directory
    /// </summary>
    public static class DirectoriesUtils
    {
        /// <summary>
        /// Tipologie di formattazione dei nomi Unique di directory
        /// </summary>
        public enum NotExistentDirectoryNameIdentifiers
        {
            ByGuid = 1,
            ByIndex,
            BySixDigitIndex = 9,
            BySevenDigitIndex = 10
        }

        /// <summary>
        /// Esegue la copia di una directory verso un percorso all'interno del quale verrà creata la directory copiata
        /// </summary>
        /// <param name="directoryPath">Percorso della directory da copiare</param>
        /// <param name="destinationPath">percorso in cui deve essere copiata la directory</param>
        /// <param name="overwrite">Indica se è possibile sovrascrivere i file di destinazione</param>
        /// <param name="recoursive">Indica se si deve eseguire la copia ricorsiva</param>
        public static void CopyAsSubDirectory(string directoryPath, string destinationPath, bool overwrite, bool recoursive)
        {
            CopyAsSubDirectory(directoryPath, destinationPath, overwrite, recoursive, false);
        }

        /// <summary>
        /// Esegue la copia di una directory verso un percorso all'interno del quale verrà creata la directory copiata
        /// </summary>
        /// <param name="directoryPath">Percorso della directory da copiare</param>
        /// <param name="destinationPath">percorso in cui deve essere copiata la directory</param>
        /// <param name="overwrite">Indica se è possibile sovrascrivere i file di destinazione</param>
        /// <param name="recoursive">Indica se si deve eseguire la copia ricorsiva</param>
        /// <param name="resetFilesAttributes">Indica se si deve eseguire il reset degli attributi dei file</param>
        public static void CopyAsSubDirectory(string directoryPath, string destinationPath, bool overwrite, bool recoursive, bool resetFilesAttributes)
        {
            string newRootDirectory = PathsUtils.CombineWinPath(destinationPath, System.IO.Path.GetFileName(directoryPath)); 
            Copy(directoryPath, newRootDirectory, overwrite, recoursive, resetFilesAttributes);
        }

        /// <summary>
        /// Esegue la copia di una directory
        /// </summary>
        /// <param name="directoryPath">Percorso della directory da copiare</param>
        /// <param name="destinationPath">percorso in cui deve essere copiata la directory</param>
        /// <param name="overwrite">Indica se è possibile sovrascrivere i file di destinazione</param>
        /// <param name="recoursive">Indica se si deve eseguire la copia ricorsiva</param>
        public static void Copy(string directoryPath, string destinationPath, bool overwrite, bool recoursive)
        {
            Copy(directoryPath, destinationPath, overwrite, recoursive, false);
        }

        /// <summary>
        /// Esegue la copia di una directory
        /// </summary>
        /// <param name="directoryPath">Percorso della directory da copiare</param>
        /// <param name="destinationPath">percorso in cui deve essere copiata la directory</param>
        /// <param name="overwrite">Indica se è possibile sovrascrivere i file di destinazione</param>
        /// <param name="recoursive">Indica se si deve eseguire la copia ricorsiva</param>
        /// <param name="resetFilesAttributes">Indica se si deve eseguire il reset degli attributi dei file</param>
        public static void Copy(string directoryPath, string destinationPath, bool overwrite, bool recoursive, bool resetFilesAttributes)
        {

            DirectoryInfo sourceDirectory = new DirectoryInfo(directoryPath);
            DirectoryInfo destinationDirectory = new DirectoryInfo(destinationPath);

            
            if (sourceDirectory.Exists == false)
            {
                throw new System.IO.DirectoryNotFoundException("Source directory does not exist or could not be found: " + directoryPath);
            }

            if (destinationDirectory.Exists == false)
            {
                destinationDirectory.Create();
            }

            destinationDirectory.Refresh();

            FileInfo[] files = sourceDirectory.GetFiles();

            foreach (FileInfo file in files)
            {
                FileInfo copiedFile = file.CopyTo(PathsUtils.CombineWinPath(destinationDirectory.FullName ,file.Name), overwrite);
                if (resetFilesAttributes) copiedFile.Attributes = FileAttributes.Normal;
            }

            if (recoursive == true)
            {
                DirectoryInfo[] sourceSubDirs = sourceDirectory.GetDirectories();

                foreach (DirectoryInfo subdir in sourceSubDirs)
                {
                    Copy(subdir.FullName, PathsUtils.CombineWinPath(destinationPath, subdir.Name), overwrite, recoursive, resetFilesAttributes);
                }
            }
        }

        /// <summary>
        /// Esegue la verifica della validità del nome che si vuole dare a una directory
        /// </summary>
        /// <param name="DirectoryName">nome da verificare</param>
        /// <returns>Restituisce true nel caso in cui sia un nome valido</returns>
        public static bool CheckNameValidity(string DirectoryName)
        {
            if (DirectoryName.IsEmpty())
            {
                return false;
            }

            char[] invalidFileName = System.IO.Path.GetInvalidFileNameChars();

            foreach (char c in DirectoryName.ToCharArray())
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
        /// Esegue il tentativo di creazione di una directory dal percorso di un file
        /// </summary>
        /// <param name="filePath">Percorso del file</param>
        /// <returns>Restituisce true nel caso in cui la directory è create oppure se esiste già</returns>
        public static bool TryToCreateFromFileName(string filePath)
        {
            if (filePath.IsEmpty())
            {
                return false;
            }

            FileInfo f = new FileInfo(filePath);
            return TryToCreate(f.DirectoryName);
        }

        /// <summary>
        /// Esegue il tentativo di creazione di una directory
        /// </summary>
        /// <param name="directoryPath">Percorso della directory</param>
        /// <returns>Restituisce true nel caso in cui la directory è create oppure se esiste già</returns>
        public static bool TryToCreate(string directoryPath)
        {
            try
            {
                if (directoryPath.IsEmpty()) {
                    return false;
                }
                
                DirectoryInfo d = new DirectoryInfo(directoryPath);

                if (d.Exists == false)
                {
                    d.Create();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Controlla se la directory è stata eliminata
        /// </summary>
        /// <param name="directoryPath">Percorso alla directory</param>
        /// <param name="recoursive">Se abilitata, la rimozione è ricorsiva</param>
        /// <returns>Restituisce true nel caso in cui la directory è stata rimossa o non esiste</returns>
        public static bool TryToDelete(string directoryPath, bool recoursive)
        {
            return TryToDelete(directoryPath, recoursive, false);
        }

        /// <summary>
        /// Controlla se la directory è stata eliminata
        /// </summary>
        /// <param name="directoryPath">Percorso alla directory</param>
        /// <param name="recoursive">Se abilitata, la rimozione è ricorsiva</param>
        /// <param name="force">Se abilitata, prova a forzare l'eliminazione</param>
        /// <returns>Restituisce true nel caso in cui la directory è stata rimossa o non esiste</returns>
        public static bool TryToDelete(string directoryPath, bool recoursive, bool force)
        {
            if (directoryPath.IsEmpty()) {
                return true;
            }

            if (Directory.Exists(directoryPath) == false) {
                return true;
            }
            
            try
            {
                DirectoryInfo d = new DirectoryInfo(directoryPath);
                FileInfo[] files = d.GetFiles();
                
                Array.ForEach(files, f => FilesUtils.TryToDelete(f.FullName, force));

                if (recoursive) {
                    DirectoryInfo[] subDirs = d.GetDirectories();
                    foreach (DirectoryInfo subDir in subDirs) {
                        TryToDelete(subDir.FullName, recoursive, force);
                    }
                }

                d.Delete();

                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Prova a eliminare un set di file all'interno di una directory
        /// </summary>
        /// <param name="directoryPath">Percorso della directory</param>
        /// <param name="searchPattern">Maschera di ricerca dei file da eliminare</param>
        /// <param name="forceDeletion">Definisce se forzare l'eliminazione dei file el caso in cui non sia possibile eliminarli</param>
        /// <param name="recoursive">Definisce se eseguire la cancellazione dei file anche all'interno delle sottocartelle</param>
        /// <returns>Restituisce il numero di file rimossi</returns>
        public static int TryToDeleteFiles(string directoryPath, string searchPattern, bool forceDeletion, bool recoursive)
        {
            int removedFiles = 0;

            // se la directory non è specificata oppure non esiste restituisce 0
            if (directoryPath.IsEmpty()) {
                return 0;
            }

            // se non è specificata la maschera di ricerca restituisce 0
            if (searchPattern.IsEmpty()) {
                return 0;
            }

            try
            {
                DirectoryInfo d = new DirectoryInfo(directoryPath);
                // se la directory non esiste restituisce 0
                if(d.Exists == false){
                    return 0; 
                }

                FileInfo[] filesToRemove = d.GetFiles(searchPattern, recoursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                foreach (FileInfo f in filesToRemove)
                {
                    if (forceDeletion) 
                    {
                        FilesUtils.TryToSetAttributes(f.FullName, FileAttributes.Normal);
                    }
                    f.Delete();
                    removedFiles ++;
                }

                return removedFiles;
            }
            catch
            {
                return removedFiles;
            }
            
        }
        
        /// <summary>
        /// Calcolo un nome di directory a partire da un prefisso.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso della directory, un identificativo viene aggiunto alla coda</param>
        /// <returns>Restituisce un nome di directory non esistente all'interno della directory indicata</returns>
        public static string GetNotExistentDirectoryName(string basePath, string prefix)
        {
            return GetNotExistentDirectoryName(basePath, prefix, string.Empty, NotExistentDirectoryNameIdentifiers.ByGuid);
        }

        /// <summary>
        /// Calcolo un nome di directory a partire da un prefisso e un suffisso.
        /// Il nome viene formato concatenando al prefisso un identificativo unico come Guid, poi il suffisso
        /// </summary>
        /// <param name="basePath">Directory all'interno della quale cercare</param>
        /// <param name="prefix">Prefisso della directory</param>
        /// <param name="suffix">Suffisso della directory</param>
        /// <param name="identifierType">Tipo di identificativo da aggiungere nelle ricerche</param>
        /// <returns>Restituisce un nome di directory non esistente all'interno della directory indicata</returns>
        public static string GetNotExistentDirectoryName(string basePath, string prefix, string suffix, NotExistentDirectoryNameIdentifiers identifierType)
        {
            if (prefix.IsEmpty()) {
                prefix = string.Empty;
            }

            if (suffix.IsEmpty()) {
                suffix = string.Empty;
            }

            // definisco un primo id
            string id = GetNotExistentDirectoryNameIdentifier(null, identifierType);
            // formo il nome della directory impacchettando gli elementi ricevuti assieme all'id appena generato
            string directoryName = string.Format("{0}{1}{2}", prefix, id, suffix);

            // finchè il nome directory è già in uso continuo a ciclare generandone uno nuovo
            while (Directory.Exists(PathsUtils.CombineWinPath(basePath , directoryName)))
            {
                id = GetNotExistentDirectoryNameIdentifier(id, identifierType);
                directoryName = string.Format("{0}{1}{2}", prefix, id, suffix);
            }

            return directoryName;
            
        }

        /// <summary>
        /// Metodo di supporto alla ricerca di un nome di directory non esistente, viene generato
        /// il successivo identificativo sulla base della stringa ricevuta e del tipo di identificativo richiesto.
        /// </summary>
        /// <param name="previousValue">Valore precedente o null in caso non sia stato generato nessun identificativo</param>
        /// <param name="identifierType">Tipo di identificativo da generare</param>
        /// <returns>Restituisce la stringa con il nuovo identificativo generato</returns>
        private static string GetNotExistentDirectoryNameIdentifier(string previousValue, NotExistentDirectoryNameIdentifiers identifierType)
        {
            int index = 1;
            string id = string.Empty;

            switch (identifierType)
            {
                case NotExistentDirectoryNameIdentifiers.ByGuid:
                    id = Guid.NewGuid().ToString().ToUpper();
                    break;
                case NotExistentDirectoryNameIdentifiers.ByIndex:
                    
                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue, out index) == false) {
                        index = 0;
                    }

                    id = (index + 1).ToString();
                    break;
                case NotExistentDirectoryNameIdentifiers.BySixDigitIndex:
                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue.TrimStart('0'), out index) == false){
                        index = 0;
                    }

                    string chars = new string('0', 6 - (index + 1).ToString().Length);

                    id = chars + (index + 1).ToString();
                    break;
                case NotExistentDirectoryNameIdentifiers.BySevenDigitIndex:
                    index = 0;
                    if (previousValue.IsEmpty() || int.TryParse(previousValue.TrimStart('0'), out index) == false){
                        index = 0;
                    }

                    string chars2 = new string('0', 7 - (index + 1).ToString().Length);

                    id = chars2 + (index + 1).ToString();
                    break;
            }

            return id;
        }

        public static void TryDeleteEmptiesSubDirectories(string dirPath)
        {
            if (dirPath.IsEmpty()) {
                throw new ArgumentException("La directory specificata non è valida");
            }

            // se la directory non esiste termino la funzione
            if (Directory.Exists(dirPath) == false)
            {
                return;
            }

            try
            {

                // entro in ogni subdirectory
                foreach (string directory in Directory.EnumerateDirectories(dirPath))
                {
                    TryDeleteEmptiesSubDirectories(directory);
                }

                // guardo se la directory è vuota
                IEnumerable<string> entriesList = Directory.EnumerateFileSystemEntries(dirPath);

                // se è vuota tento di cancellarla
                if (entriesList.Any() == false)
                {
                    try
                    {
                        Directory.Delete(dirPath);
                    }
                    // nel caso in cui ci siano dei problemi semplicemente continuo a vedere le altre
                    catch (UnauthorizedAccessException) { }
                    catch (DirectoryNotFoundException) { }
                }
            }
            // reindirizzo il catch a vuoto
            catch (UnauthorizedAccessException) { }

        }
    }
}
