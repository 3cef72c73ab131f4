/*
 * Walks an allocation tree depth-first in pre-order, using an explicit stack instead of recursion,
 * and yields each node lazily.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Budget
{
    public static class IAllocationExtensions
    {
        public static IEnumerable<IAllocation> Flatten(this IAllocation root)
        {
            var stack = new Stack<IAllocation>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                var current = stack.Pop();
                yield return current;
                // Pushed in order and popped in reverse, so siblings come out last-first.
                foreach (var child in current.Children)
                    stack.Push(child);
            }
        }
    }
}
