/*
 * Counts from 0 to n-1, either as a lazy sequence or by calling an action for each index; zero or
 * negative n gives nothing.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility
{
    public static class IntExtensions
    {
        public static IEnumerable<int> Do(this int n)
        {
            for (var i = 0; i < n; ++i)
            {
                yield return i;
            }
        }

        public static void Do(this int n, Action<int> action)
        {
            for (var i = 0; i < n; ++i)
            {
                action(i);
            }
        }
    }
}
