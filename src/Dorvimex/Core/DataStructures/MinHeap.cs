/*
 * Keeps the items in a list laid out as a binary tree, each parent no larger than its children by
 * m_comparer. Add sifts a new item up and ExtractDominating sifts the moved last item down, so the
 * root at index 0 stays the smallest.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// A binary heap whose top (GetMin) is the smallest item by the given comparer.
    /// </summary>
    public class MinHeap<T>
    {
        private readonly List<T> m_items = new List<T>();
        private readonly IComparer<T> m_comparer;

        public MinHeap(IComparer<T> comparer)
        {
            m_comparer = comparer;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public void Add(T item)
        {
            m_items.Add(item);
            int i = m_items.Count - 1;
            while (i > 0)
            {
                // The parent of index i in this array layout, so indexes 5 and 6 both give 2.
                int parent = (i - 1) / 2;
                // An item equal to its parent stops here, so it stays below the earlier one.
                if (m_comparer.Compare(m_items[i], m_items[parent]) >= 0)
                    break;
                swap(i, parent);
                i = parent;
            }
        }

        /// <summary>
        /// Throws on an empty heap, since index 0 holds no item.
        /// </summary>
        public T GetMin()
        {
            return m_items[0];
        }

        /// <summary>
        /// Removes and returns the smallest item.
        /// </summary>
        public T ExtractDominating()
        {
            T top = m_items[0];
            int last = m_items.Count - 1;
            // Moving the last item to the root keeps the tree complete. With one item left, the
            // list simply becomes empty and the loop below ends at once.
            m_items[0] = m_items[last];
            m_items.RemoveAt(last);
            int i = 0;
            while (true)
            {
                int left = i * 2 + 1;
                int right = left + 1;
                int smallest = i;
                // The children of i sit at 2i+1 and 2i+2, and the smaller one, if it is smaller
                // than i, swaps upward.
                if (left < m_items.Count && m_comparer.Compare(m_items[left], m_items[smallest]) < 0)
                    smallest = left;
                if (right < m_items.Count && m_comparer.Compare(m_items[right], m_items[smallest]) < 0)
                    smallest = right;
                if (smallest == i)
                    break;
                swap(i, smallest);
                i = smallest;
            }
            return top;
        }

        private void swap(int a, int b)
        {
            T t = m_items[a];
            m_items[a] = m_items[b];
            m_items[b] = t;
        }
    }
}
