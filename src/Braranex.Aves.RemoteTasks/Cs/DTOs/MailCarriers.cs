/*
 * Lists the mail carriers, with Auto as the zero default.
 */
namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum MailCarriers
    {
        Auto = 0,
        DigitalDox = 10
    }
}
