/*
 * Gives back an instigator string without any arguments being passed in.
 */
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.Webhook
{
    public interface IReadInstigatorFromTicket
    {
        string GetInstigator();
    }
}
