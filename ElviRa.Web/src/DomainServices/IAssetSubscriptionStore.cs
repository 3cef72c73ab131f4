/*
 * Tracks asset subscriptions by oid token: subscribe, unsubscribe, check for a subscription, and
 * list watched oids for the member.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices;

public interface IAssetSubscriptionStore
{
    void SubscribeToAsset(string oidToken);
    void UnsubscribeFromAsset(string oidToken);
    bool HasSubscriptionForAsset(string oidToken);
    IEnumerable<string> GetWatchedOidsForMember();
}
