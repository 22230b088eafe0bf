/*
 * Exposes one settable MultipleOrder flag for implementers to set or read.
 */
namespace Braranex.SDK.Collections
{
    public interface IMultipleOrder
    {
        bool MultipleOrder { get; set; }
    }
}
