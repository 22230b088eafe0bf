/*
 * Lists the kinds of list change and declares the handler signature for typed list-change events.
 */
namespace Braranex.SDK.Collections
{
    public enum ListChangedAction
    {
        Add,
        Remove,
        Replace,
        Reset
    }

    public delegate void ListChangedEventHandler<T>(object sender, ListChangedEventArgs<T> e);
}
