/*
 * Exception wrapping a failure while processing an event entry; its Message is rebuilt on each
 * read from the entry and asset, replacing the empty base message.
 */
using System;
using System.Text;

namespace ElviRa.Eventing
{
    public class EventProcessingException : Exception
    {
        private readonly IEventEntry _entry;
        private readonly Asset _asset;

        public EventProcessingException(IEventEntry entry, Asset asset, Exception inner)
            : base("", inner)
        {
            _entry = entry;
            _asset = asset;
        }

        public override string Message
        {
            get
            {
                var stringBuilder = new StringBuilder();

                stringBuilder.Append("Error processing event: ");
                stringBuilder.AppendLine();

                // Only EventEntry carries PreviousAudit, so other entry types such as
                // InvitedToSpaceEvent, and a null entry, get the placeholder line.
                if (_entry is EventEntry entry)
                {
                    stringBuilder.AppendFormat("{0}, created {1}, previous audit: {2}; ", _entry, _entry.Created, entry.PreviousAudit);
                }
                else
                {
                    stringBuilder.Append("[no event entry captured]");
                }

                stringBuilder.AppendLine();

                // Both queue processors pass a null asset, so their exceptions show this
                // placeholder.
                if (_asset != null)
                {
                    stringBuilder.Append(_asset);
                }
                else
                {
                    stringBuilder.Append("[no event asset captured].");
                }

                return stringBuilder.ToString();
            }
        }
    }
}
