// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;

namespace XNALib
{
    /// <summary>
    /// Reuses objects: New hands out a free one (making one when none is free), CleanUp takes back
    /// every handed-out object whose in-use test is false.
    /// </summary>
    public class Pool<T> where T : class
    {
        private readonly int Size;
        private readonly bool MayGrow;
        private readonly Predicate<T> IsInUse;
        private readonly Func<T> Create;
        private readonly Queue<T> Free = new Queue<T>();
        private readonly List<T> Used = new List<T>();

        /// <param name="size">How many objects are made up front.</param>
        /// <param name="mayGrow">Whether more than size objects may be made when all are in use.</param>
        /// <param name="isInUse">Tells whether a handed-out object is still in use.</param>
        /// <param name="create">Makes a new object.</param>
        public Pool(int size, bool mayGrow, Predicate<T> isInUse, Func<T> create)
        {
            Size = size;
            MayGrow = mayGrow;
            IsInUse = isInUse;
            Create = create;
            for (int i = 0; i < size; i++)
                Free.Enqueue(create());
        }

        /// <summary>
        /// A free object. When none is free, a new one is made if the pool may grow (or is still
        /// below its size); otherwise the pool first takes back what is no longer in use, and if
        /// everything still is, hands out again the object that was handed out longest ago.
        /// </summary>
        public T New()
        {
            T item;
            if (Free.Count > 0)
            {
                item = Free.Dequeue();
            }
            else if (MayGrow || Used.Count < Size)
            {
                item = Create();
            }
            else
            {
                CleanUp();
                if (Free.Count > 0)
                {
                    item = Free.Dequeue();
                }
                else
                {
                    item = Used[0];
                    Used.RemoveAt(0);
                }
            }
            Used.Add(item);
            return item;
        }

        /// <summary>Takes back every handed-out object that is no longer in use.</summary>
        public void CleanUp()
        {
            for (int i = 0; i < Used.Count; i++)
            {
                if (!IsInUse(Used[i]))
                {
                    Free.Enqueue(Used[i]);
                    Used.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
