/*
 * Looks up webhook subscriptions by name and lists all names.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    public interface IAmCachable
    {
        WebhookSubscription this[string name] { get; }

        IEnumerable<string> All { get; }
    }
}
