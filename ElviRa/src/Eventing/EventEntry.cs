/*
 * Immutable record of an event raised on an asset: the asset, the user who caused it, the event
 * definition, the previous audit number and a UTC creation time. Equality and hashing use only the
 * asset, definition token and instigator, so two entries differing only in time or audit compare
 * equal.
 */
using System;
using ElviRa.Utility.Extensions;

namespace ElviRa.Eventing
{
    public sealed class EventEntry : IEventEntry
    {
        public Oid Instigator { get; private set; }
        public readonly IEventDefinition EventDefinition;
        public readonly int PreviousAudit;
        public Oid AssetOid { get; private set; }
        public DateTime Created { get; private set; }

        public EventEntry(Oid assetOid, int previousAudit, Oid instigator, IEventDefinition eventDefinition, DateTime created)
        {
            // Null asset, instigator or definition is rejected and created is checked with
            // MustBeUtc, so later members can dereference them.
            if (assetOid == null)
            {
                throw new ArgumentNullException("assetOid");
            }
            if (instigator == null)
            {
                throw new ArgumentNullException("instigator");
            }
            if (eventDefinition == null)
            {
                throw new ArgumentNullException("eventDefinition");
            }

            created.MustBeUtc("created");

            AssetOid = assetOid;
            PreviousAudit = previousAudit;
            Instigator = instigator;
            EventDefinition = eventDefinition;
            Created = created;
        }

        public EventEntry(Oid assetOid, int previousAudit, Oid instigator, IEventDefinition eventDefinition)
            : this(assetOid, previousAudit, instigator, eventDefinition, DateTime.UtcNow)
        {
        }

        public override string ToString()
        {
            // Comma-joins the asset token, instigator token and definition name.
            return AssetOid.Token + "," + Instigator.Token + "," + EventDefinition.Name;
        }

        public override bool Equals(object obj)
        {
            var entry = obj as EventEntry;
            if (entry == null)
            {
                return false;
            }
            if (ReferenceEquals(this, entry))
            {
                return true;
            }

            // Asset and instigator use the Oid == operator; the definition is compared by token.
            return AssetOid == entry.AssetOid && EventDefinition.Token == entry.EventDefinition.Token && Instigator == entry.Instigator;
        }

        public override int GetHashCode()
        {
            return HashCode.Hash(AssetOid.Token, EventDefinition.Token, Instigator.Token);
        }


        public static bool operator ==(EventEntry a, EventEntry b)
        {
            // Both null compares equal and exactly one null compares unequal; otherwise Equals
            // decides.
            if (a is null || b is null)
            {
                return a is null && b is null;
            }

            return a.Equals(b);
        }

        public static bool operator !=(EventEntry a, EventEntry b)
        {
            return !(a == b);
        }
    }
}
