/*
 * Event entry recording that a user invited others to a space at a UTC time; a null invitee list
 * is stored as empty so readers can always enumerate it.
 */
using System;
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Eventing
{
    public class InvitedToSpaceEvent : IEventEntry
    {
        public Oid Instigator { get; private set; }

        public Oid AssetOid { get; private set; }

        public IEnumerable<Oid> InvitedOids { get; private set; }

        public DateTime Created { get; private set; }

        public InvitedToSpaceEvent(Oid inviter, Oid space, IEnumerable<Oid> invited, DateTime when)
        {
            when.MustBeUtc("when");

            Instigator = inviter;
            AssetOid = space;
            InvitedOids = invited ?? new Oid[0];
            Created = when;
        }
    }
}
