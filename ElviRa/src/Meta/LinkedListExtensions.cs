/*
 * Follows a chain through getNext until it returns null, and returns the last non-null element,
 * which is the start itself when it has no successor.
 */
using System;

namespace ElviRa.Meta
{
    public static class LinkedListExtensions
    {
        public static T LastOf<T>(this T t, Func<T, T> getNext)
        {
            var prev = t;
            var nextT = getNext(t);
            while (nextT != null)
            {
                prev = nextT;
                nextT = getNext(prev);
            }

            return prev;
        }
    }
}
