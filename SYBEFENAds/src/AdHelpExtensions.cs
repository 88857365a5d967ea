/*
 * Moves the first item of type T in a non-generic list to newIndex, counted after that item is
 * removed; the list is unchanged if nothing matches.
 */
using System.Collections.Generic;

namespace SYBEFEN.Ads
{
    public static class AdHelpExtensions
    {
        public static void Move<T>(this System.Collections.IList list, int newIndex)
        {
            object oldItem = null;

            foreach (var item in list)
            {
                if (item is T)
                {
                    oldItem = item;
                    list.Remove(item);

                    break;
                }
            }

            if (oldItem != null)
                list.Insert(newIndex, oldItem);
        }
    }
}
