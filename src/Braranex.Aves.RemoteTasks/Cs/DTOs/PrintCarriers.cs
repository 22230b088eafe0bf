/*
 * Enum of print carriers whose only member is Auto, value zero.
 */
namespace Braranex.Aves.RemoteTasks.DTOs
{
    public enum PrintCarriers
    {
        Auto = 0
    }
}
