// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;

namespace XNALib
{
    public static class ListExtensions
    {
        /// <summary>Any item of the list; throws when the list is empty.</summary>
        public static T GetRandomItem<T>(this List<T> list)
        {
            if (list.Count == 0)
                throw new InvalidOperationException("GetRandomItem: the list is empty.");
            return list[Maths.RandomNr(0, list.Count - 1)];
        }

        /// <summary>Removes from the list every item that is in the other list.</summary>
        public static void SubstractList<T>(this List<T> list, List<T> itemsToRemove)
        {
            HashSet<T> remove = new HashSet<T>(itemsToRemove);
            list.RemoveAll(item => remove.Contains(item));
        }
    }
}
