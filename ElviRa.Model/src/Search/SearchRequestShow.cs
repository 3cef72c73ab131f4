/*
 * Flags for which assets a search shows; for example, Open | Closed gives 3.
 */
using System;

namespace ElviRa.Search
{
    [Flags]
    public enum SearchRequestShow
    {
        Open = 1,
        Closed = 2,
        Deleted = 4
    }
}
