/*
 * One member's subscription: its recipient oid, its name, and the terms it filters on.
 */
using System.Collections.Generic;

namespace ElviRa.Domain.Eventing
{
    public class Subscription
    {
        public Oid MemberOid;
        public string Name;
        public ICollection<SubscriptionTerm> Terms = new List<SubscriptionTerm>();
    }
}
