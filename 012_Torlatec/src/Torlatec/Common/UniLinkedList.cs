namespace Torlatec.Common
{
    /// <summary>
    /// Node of a UniLinkedList. A node belongs to at most one list at a time; list is that owner.
    /// </summary>
    public class UniLinkedListNode<T>
    {
        public T item;
        public UniLinkedListNode<T> next, prev;
        internal UniLinkedList<T> list;

        public UniLinkedListNode(T item) { this.item = item; }

        public T Value { get { return item; } }
    }

    /// <summary>
    /// Doubly linked list over caller-owned nodes, so a node moves between lists without new
    /// allocations. It takes no locks; the callers lock around it.
    /// </summary>
    public class UniLinkedList<T>
    {
        public UniLinkedListNode<T> head, tail;
        public int count;

        public int Count { get { return count; } }

        public void AddFirst(UniLinkedListNode<T> node)
        {
            node.list?.Remove(node);
            node.list = this;
            node.prev = null;
            node.next = head;
            if (head != null) head.prev = node; else tail = node;
            head = node;
            count++;
        }

        public void AddLast(UniLinkedListNode<T> node)
        {
            node.list?.Remove(node);
            node.list = this;
            node.next = null;
            node.prev = tail;
            if (tail != null) tail.next = node; else head = node;
            tail = node;
            count++;
        }

        /// <summary>
        /// A node that is not in this list is left alone.
        /// </summary>
        public void Remove(UniLinkedListNode<T> node)
        {
            if (node == null || node.list != this)
                return;
            if (node.prev != null) node.prev.next = node.next; else head = node.next;
            if (node.next != null) node.next.prev = node.prev; else tail = node.prev;
            node.next = node.prev = null;
            node.list = null;
            count--;
        }

        public void Remove(T item)
        {
            for (var node = head; node != null; node = node.next)
                if (Equals(node.item, item))
                {
                    Remove(node);
                    return;
                }
        }

        public UniLinkedListNode<T> RemoveFirst()
        {
            var node = head;
            Remove(node);
            return node;
        }

        public UniLinkedListNode<T> RemoveLast()
        {
            var node = tail;
            Remove(node);
            return node;
        }

        public void Clear()
        {
            while (head != null)
                Remove(head);
        }
    }
}
