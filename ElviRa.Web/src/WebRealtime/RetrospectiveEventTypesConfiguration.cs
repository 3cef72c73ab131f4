/*
 * Builds the event subscriptions for a retrospective page: changes to the retrospective itself,
 * and creation or changes of its prompts and topics, each filtered to one retrospective through
 * the $RetroContext parameter.
 */
using System.Collections.Generic;

using ElviRa.Web.Webhook;
namespace ElviRa.Web.WebRealtime
{
    public class RetrospectiveEventTypesConfiguration
    {
        /// <summary>
        /// Gives each entry its own map binding $RetroContext to the retrospective id chosen by the
        /// hub.
        /// </summary>
        private static Dictionary<string, string> RetroWithClause(string retroId)
        {
            return new Dictionary<string, string>() { { "$RetroContext", retroId } };
        }

        public static List<EventType> EventStreamConfiguration(string retroId)
        {
            var eventTypes = new List<EventType>()
            {
                new EventType
                {
                    // Prompts link to the retrospective through DefinedIn and topics through
                    // BelongsTo, so each filter names its own relation against the same parameter.
                    // The changed prompt and topic entries list Attributes and select that link
                    // back. The created entries set no Select, and neither does the retrospective
                    // entry.
                    Type = "AssetChanged",
                    From = "Retrospective",
                    Filter = new List<string>() {"ID=$RetroContext"},
                    With = RetroWithClause(retroId),
                    Attributes = new List<string>() { "Name", "Description","FacilitatedBy","Issues"},
                },
                 new EventType
                 {
                     Type = "AssetCreated",
                     From = "RetrospectivePrompt",
                     Filter = new List<string>() {"DefinedIn=$RetroContext"},
                     With = RetroWithClause(retroId),
                 },
                 new EventType
                 {
                     Type = "AssetChanged",
                     From = "RetrospectivePrompt",
                     Filter = new List<string>() {"DefinedIn=$RetroContext"},
                     With = RetroWithClause(retroId),
                     Attributes = new List<string>() { "Name" },
                     Select = new List<string>() {"DefinedIn"}
                 },
                 new EventType
                 {
                     Type = "AssetCreated",
                     From = "RetrospectiveTopic",
                     Filter = new List<string>() {"BelongsTo=$RetroContext"},
                     With = RetroWithClause(retroId),
                 },
                 new EventType
                 {
                     Type = "AssetChanged",
                     From = "RetrospectiveTopic",
                     Filter = new List<string>() {"BelongsTo=$RetroContext"},
                     With = RetroWithClause(retroId),
                     Attributes = new List<string>() { "AssetState", "ElicitedBy", "Feedback", "BelongsTo"},
                     Select = new List<string>() {"BelongsTo"}
                 },
            };
            // Five entries are returned, newly built on each call.
            return eventTypes;
        }
    }
}
