/*
 * Lists the fax carriers, with Auto as the zero default.
 */
namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum FaxCarriers
    {
        Auto = 0,
        DigitalDox = 10,
        MyFax = 20
    }
}
