// Stand-in for UniRx: the events of a reactive collection.
namespace UniRx
{
    /// <summary>
    /// Every constructor here ignores its arguments and no struct exposes them, while UniRx's
    /// collection events keep them as read-only properties.
    /// </summary>
    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value) { }
    }

    public struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value) { }
    }

    public struct CollectionMoveEvent<T>
    {
        public CollectionMoveEvent(int oldIndex, int newIndex, T value) { }
    }

    public struct CollectionReplaceEvent<T>
    {
        public CollectionReplaceEvent(int index, T oldValue, T newValue) { }
    }
}
