/*
 * Runs a print job for a legacy tool. Main parses the command line into AppParameters and finds
 * the calling process. It then either hands the whole job to CompatibilityModeUtils or talks to
 * that process over a WCF duplex channel. On the channel path, ExecuteOperationOnAvesAndWait tags
 * a copy of the input with @HIDDEN and has ExecStampa render it to a PDF in the temp folder. It
 * then sends a PrintDocumentRequestDTO and blocks on the shared resetEvent until
 * OnAvesHaveProcessedRequest sets it. BasicMyApp must be initialized before any logging, and
 * Main's finally disposes the client factory and then the logger.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Braranex.Aves.RemoteTasks.LegacyTools.Stampa.Properties;
using Braranex.Aves.RemoteTasks.LegacyTools.Utils;
using Braranex.SDK;
using Braranex.SDK.CommonsUtils;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Text;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests;

namespace Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc
{
	static class Program
	{
		/// <summary>
		/// Manual-reset event shared by the waiting main thread and the callback. It must be
		/// created before the client so that an early callback finds it non-null.
		/// </summary>
		private static EventWaitHandle resetEvent = null;
		/// <summary>
		/// Kept in a static so that Main's finally can dispose it on every exit path that got past
		/// its creation.
		/// </summary>
		private static ClientHostFactoryService wcfClientHostFactoryService = null;


		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Must come before any BasicMyApp.Logs call; until then the paths are null and Logs is
			// a NullLoggingService.
			BasicMyApp.Initialize("aves - Stampa");

            //Inizializzazione parametri
            //-------------------------------------------
			AppParameters appParams = new AppParameters();

            try
            {

                //Legge parametri da linea di comando
                //-------------------------------------------
				BasicMyApp.Logs.AppendInfo("Stampa v.{0} avviato con la seguente linea di comando: {1}", 
					Assembly.GetExecutingAssembly().GetName().Version.ToString(), 
					Environment.CommandLine);
                foreach (var arg in args)
                {
                    var argName = string.Empty;
                    var argValue = string.Empty;
                    // Splits on the first '=' only, so "/PID=1234" gives name "/PID" and value
                    // "1234". The name is trimmed, but the value keeps any spaces.
                    var argValue_SepPos = arg.IndexOf("=");
                    if (argValue_SepPos >= 0)
                    {
                        argName = arg.Substring(0, argValue_SepPos).Trim();
                        argValue = arg.Substring(argValue_SepPos + 1, (arg.Length - argValue_SepPos - 1));
                    }
                    else
                    {
                        argName = arg.Trim();
                        argValue = string.Empty;
                    }

                    // Switch names match case-insensitively. Each recognized switch continues to
                    // the next argument, so it is never also tested as an input path.
                    switch (argName.ToUpper())
                    {
                        case "-PID":
                        case "/PID":
                            int argProcessIDValue = 0;
                            // A non-numeric PID such as "/PID=abc" is skipped silently and
                            // ParentProcessID stays null, so the parent is later looked up from
                            // the current process.
                            if (!int.TryParse(argValue, out argProcessIDValue))
                                continue;

                            appParams.ParentProcessID = argProcessIDValue;
                            continue;

                        case "-TEST":
                        case "/TEST":
                            appParams.TestMode = true;
                            continue;

                        case "-C":
                        case "/C":
                            appParams.ConsoleMode = true;
                            continue;

                        // Any value after '=' is ignored for this and the other two flag switches;
                        // only the name decides.
                        case "@LOCALE":
                            appParams.ExecOnTerminalClient = true;
                            continue;
                    }

                    //Considera il primo parametro valido della linea di comando come percorso del file di input
                    if (appParams.OriginalInputFilePath.IsEmpty() && Utils.IsValidInputFilePath(arg))
                    {
                        var inputFile = new FileInfo(arg);
                        appParams.OriginalInputFilePath = inputFile.FullName;
                    }
                }

                if (appParams.OriginalInputFilePath.IsEmpty())
                {
                    // Caught below with a fixed alert. Unlike the generic catch, this alert is
                    // shown even in console mode.
                    throw new LegacyToolInputFileNotFoundException();
                }
                


                //Se la modalita' di test e' abilitata mostra una finestra di dialogo
                //per permetter all'utente la scelta dell'istanza di Aves da utilizzare
                if (appParams.TestMode)
                {
                    var form = new TestForm();
                    // Cancelling or closing the dialog ends the process with exit code 0 without
                    // printing.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        appParams.ParentProcessID = form.SelectedProcess.Id;
                    }
                    else
                    {
                        Environment.Exit(0);
                    }

                }
                
                //Raccoglie informazioni sul processo padre
                LegacyToolParentProcessInfo parentProcessInfo = null;
                // An explicit PID wins, including one chosen in the test dialog; otherwise the
                // parent of this process is looked up.
                if (appParams.ParentProcessID != null)
                {
                    parentProcessInfo = LegacyToolsUtils.GetProcessInfo(appParams.ParentProcessID.Value);
                }
                else
                {
                    parentProcessInfo = LegacyToolsUtils.GetParentProcessInfoFromParentProcess(Process.GetCurrentProcess().Id);
                }

                //Controllo di validita di CallerParent (Aves o Abal ?)
                if (parentProcessInfo == null || !parentProcessInfo.ProcessIsAvailable)
                {
					// With no usable parent there is no channel to open, so the whole command line
					// goes to the old program instead.
					ExecOperationInCompatibilityMode();
                    return;
                }

			
				// Created unsignalled and manual-reset, so one Set releases WaitOne and the event
				// stays released.
				resetEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
                
				//Apertura del canale di comunicazione con Abal o Aves
				var CallbackInstanceContext = new InstanceContext(new LegacyToolsServiceCallback(OnAvesHaveProcessedRequest));
				// The callback wrapped in the InstanceContext above is what later sets resetEvent.
				wcfClientHostFactoryService = new ClientHostFactoryService();
				ILegacyToolsService client = wcfClientHostFactoryService.CreateLegacyToolsClient(CallbackInstanceContext, parentProcessInfo);
				// A null client is treated like a missing parent and falls back to compatibility
				// mode.
				if (client == null)
				{
					ExecOperationInCompatibilityMode();
					return;
				}
	

                //Esegue la stampa e attende il completamento dell'operazione
                var requestComesFromAbal = (parentProcessInfo.ProcessType == LegacyToolParentProcessInfo.ProcessTypes.Abal); 
                // Returns early without waiting when a preparation step fails; otherwise it blocks
                // until the callback fires.
                ExecuteOperationOnAvesAndWait(client, requestComesFromAbal, appParams);                


			}
			catch (LegacyToolInputFileNotFoundException notFoundEx)
			{
				BasicMyApp.Logs.AppendError(notFoundEx);
				BasicMyApp.ShowAlertMessage("Il file di input specificato non esiste");
			}
            catch (Exception ex)
            {
                BasicMyApp.Logs.AppendError(ex);
                // Console mode suppresses only this generic alert; the error is still logged.
                if (!appParams.ConsoleMode)
                {
					BasicMyApp.ShowAlertMessage("Impossibile procedere alla stampa a causa di un errore imprevisto. Operazione annullata");
                }
            }
			finally
			{            
				if (wcfClientHostFactoryService != null)
				{
					wcfClientHostFactoryService.Dispose();
					wcfClientHostFactoryService = null;
				}

				// Must stay last: it nulls Logs, so nothing after it can log.
				BasicMyApp.Dispose();
			}
        }


		/// <summary>
		/// Re-runs the job through CompatibilityModeUtils.ExecStampa with this process's arguments
		/// minus element 0, the executable path. A run with "/PID=12 ORD.TXT" forwards those two
		/// strings. Returns false after logging if it throws, and Main ignores the result.
		/// </summary>
		public static bool ExecOperationInCompatibilityMode()
		{
			try
			{
				BasicMyApp.Logs.AppendDebug("Esecuzione in modalità compatibile avviata...");

				var commandLineArgs = new List<string>();
				var currentCmdLineArgs = Environment.GetCommandLineArgs();
				if (currentCmdLineArgs != null && currentCmdLineArgs.Length > 1)
				{
					for (int i = 1; i < currentCmdLineArgs.Length; i++)					
						commandLineArgs.Add(currentCmdLineArgs[i]);
				}

				CompatibilityModeUtils.ExecStampa(BasicMyApp.AvesProgDirectoryPath, commandLineArgs.ToArray());
				return true;
				
			}
			catch (Exception ex)
			{
				BasicMyApp.Logs.AppendError("Esecuzione dell'operazione in modalità compatibile fallita", ex);
				return false;
			}
		}


		/// <summary>
		/// The order of steps matters. The hidden copy must exist before ExecStampa, the PDF must
		/// exist before the request is sent, and the wait must follow the request.
		/// ExecOnTerminalClient is only logged here; the request always sends
		/// ExecOnTerminalServerClient as false.
		/// </summary>
		public static void ExecuteOperationOnAvesAndWait(ILegacyToolsService client, bool RequestComesFromAbal, AppParameters appParams)
		{
            var debugInfoBuilder = new StringBuilder();
			try
			{
				debugInfoBuilder.AppendLine("Esecuzione in modalità Aves avviata con i seguenti parametri:");
				debugInfoBuilder.AppendFormat("ConsoleMode: {0}", appParams.ConsoleMode.ToString()).AppendLine();
				debugInfoBuilder.AppendFormat("ExecOnTerminalClient: {0}", appParams.ExecOnTerminalClient.ToString()).AppendLine();
                debugInfoBuilder.AppendFormat("InputFilePath: {0}", appParams.OriginalInputFilePath.NotNull().ToString()).AppendLine();
                debugInfoBuilder.AppendFormat("ParentProcessID: {0}", appParams.ParentProcessID.ToString()).AppendLine();								
				debugInfoBuilder.AppendFormat("RequestComesFromAbal: {0}", RequestComesFromAbal.ToString());
                BasicMyApp.Logs.AppendDebug(debugInfoBuilder.ToString());


                //Controlla l'esistenza del file di input
                //----------------------------------------
                if (string.IsNullOrEmpty(appParams.OriginalInputFilePath) || !File.Exists(appParams.OriginalInputFilePath))
                {
                    // Main checked existence while parsing, but the file may have gone since. This
                    // exits with only a log entry and no message box.
                    BasicMyApp.Logs.AppendError("File di input non disponibile ({0}), operazione annullata", appParams.OriginalInputFilePath.NotNull());                    
					return;					
                }

                //Radicalizza il nome del file di input
                var inputFileInfo = new FileInfo(appParams.OriginalInputFilePath);
                

                //Crea una copia temporanea del file di input
                var inputFilePathWithHiddenTag = InjectHiddenTagOnInputFile(appParams.OriginalInputFilePath);
                // InjectHiddenTagOnInputFile returns null on any failure, which IsEmpty catches
                // here.
                if (inputFilePathWithHiddenTag.IsEmpty())
                {
                    BasicMyApp.Logs.AppendError("Impossibile inniettare il tag @HIDDEN all'interno del file ({0}), operazione annullata", appParams.OriginalInputFilePath.NotNull());                    
					return;
                }

				// Only the .HDN copy is passed, not the original arguments.
				CompatibilityModeUtils.ExecStampa(BasicMyApp.AvesProgDirectoryPath, 
						new string[] { inputFilePathWithHiddenTag });

				// The PDF name comes from the original file, not the .HDN copy, so input ORD01.TXT
				// is expected as ORD01.TXT.PDF in the temp folder. The check runs as soon as
				// ExecStampa returns, so the PDF must already be written by then.
				var outPdfFileName = inputFileInfo.Name + ".PDF";
				var outPdfFilePath = PathsUtils.CombineWinPath(BasicMyApp.AvesTempDirectoryPath, outPdfFileName);
				if (!File.Exists(outPdfFilePath))
				{
					BasicMyApp.Logs.AppendError("Impossibile generare il la stampa dal file ({0}), operazione annullata", appParams.OriginalInputFilePath.NotNull());
					return;
				}

				var request = new PrintDocumentRequestDTO();
				request.RequestComesFromAbal = RequestComesFromAbal;
				request.ExecOnTerminalServerClient = false;
				request.DocumentPath = outPdfFilePath;
				client.PrintDocument(request);
				// No timeout: if the callback never arrives, this thread waits forever.
				resetEvent.WaitOne();

				// The .HDN copy is removed only on this success path; the PDF is left in the temp
				// folder.
				FilesUtils.TryToDelete(inputFilePathWithHiddenTag, true);

			}
			catch (EndpointNotFoundException endpointEx)
			{
                // Falls back with the original command line, so the old program runs the job again
                // from the start.
                BasicMyApp.Logs.AppendAlert("Endpoint non disponibile. Operazione ridirezionata al vecchio programma");
				ExecOperationInCompatibilityMode();
			}
            
			catch (Exception ex)
			{
                // Logs the parameter dump again so the error entry sits next to its context, then
                // rethrows to Main's generic catch.
                BasicMyApp.Logs.AppendDebug(debugInfoBuilder.ToString());
                BasicMyApp.Logs.AppendError(ex);
				throw ex;
			}
		}

		

		/// <summary>
		/// Runs on the WCF callback. The args are not inspected, so any processed-request notice
		/// releases the wait.
		/// </summary>
		public static void OnAvesHaveProcessedRequest(object sender, LegacyToolsServiceCallback.OnAvesHaveProcessedRequestArgs args)
		{
			resetEvent.Set();
		}



        
        private static string InjectHiddenTagOnInputFile(string inputFilePath)
        {
            try
            {
                //Legge il file di input
                var inputFileText = Braranex.SDK.AvesUtils.File.ReadAllAbalTextFile(inputFilePath);

                //Aggiunge al file il tag @HIDDEN
                var inputFileTextWithTag = "@HIDDEN\r\n" + inputFileText;


                //Crea il file di input temporaneo con tag @HIDDEN e scrive su di esso
                var hiddenInputFilePath = inputFilePath + ".HDN";
                FilesUtils.TryToDelete(hiddenInputFilePath, true);
                Braranex.SDK.AvesUtils.File.WriteAllTextOnAbalTextFile(hiddenInputFilePath, inputFileTextWithTag);

                return hiddenInputFilePath;
            }
            catch (Exception ex)
            {
                BasicMyApp.Logs.AppendError(ex);
                return null;
            }
        }

	}

}
