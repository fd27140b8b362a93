// Stand-in for UniRx: the events of a reactive collection.
namespace UniRx
{
    public struct CollectionAddEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionAddEvent(int index, T value) { Index = index; Value = value; }
    }

    public struct CollectionRemoveEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionRemoveEvent(int index, T value) { Index = index; Value = value; }
    }

    public struct CollectionMoveEvent<T>
    {
        public int OldIndex { get; }
        public int NewIndex { get; }
        public T Value { get; }
        public CollectionMoveEvent(int oldIndex, int newIndex, T value) { OldIndex = oldIndex; NewIndex = newIndex; Value = value; }
    }

    public struct CollectionReplaceEvent<T>
    {
        public int Index { get; }
        public T OldValue { get; }
        public T NewValue { get; }
        public CollectionReplaceEvent(int index, T oldValue, T newValue) { Index = index; OldValue = oldValue; NewValue = newValue; }
    }
}
