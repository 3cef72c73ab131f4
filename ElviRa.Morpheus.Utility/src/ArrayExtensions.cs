/*
 * Array helpers that fill an array in place and return that same array, and that find the first
 * index whose element matches a predicate, or -1 if none does.
 */
using System;

namespace ElviRa.Morpheus.Utility
{
    public static class ArrayExtensions
    {
        public static T[] InitializeAll<T>(this T[] array, T value)
        {
            return Initialize(array, i => value);
        }

        public static T[] Initialize<T>(this T[] array, Func<int, T> initializer)
        {
            // Fills from the last index down, and passes each element's own index to the
            // initializer.
            for (var i = array.Length - 1; i >= 0; i--) { array[i] = initializer(i); }

            return array;
        }

        public static int IndexOf<T>(this T[] array, Predicate<T> matches)
        {
            for (var i = 0; i < array.Length; i++)
            {
                if (matches(array[i])) { return i; }
            }
            return -1;
        }
    }
}
