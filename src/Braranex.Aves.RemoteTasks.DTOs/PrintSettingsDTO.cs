/*
 * Three plain flags: force local execution, and allow sending a print by email or by fax.
 */
namespace Braranex.Aves.RemoteTasks.DTOs
{
    public class PrintSettingsDTO
    {
        public bool ForceExecutionLocally { get; set; }

        public bool AllowToSendPrintByEmail { get; set; }

        public bool AllowToSendPrintByFax { get; set; }

        public PrintSettingsDTO()
        {
        }
    }
}
