/*
 * An event entry records who instigated it, which asset it concerns, and when.
 */
using System;

namespace ElviRa.Eventing
{
    public interface IEventEntry
    {
        Oid Instigator { get; }
        Oid AssetOid { get; }
        DateTime Created { get; }
    }
}
