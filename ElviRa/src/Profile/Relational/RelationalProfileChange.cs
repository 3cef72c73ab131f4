/*
 * A profile change given as a sequence of path segments and a value.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Profile.Relational
{
    internal interface RelationalProfileChange
    {
        IEnumerable<String> FullPath { get; }
        String Value { get; }
    }
}
