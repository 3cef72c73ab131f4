/*
 * Builds the fixed set of event subscriptions for a primary workitem page. For each asset type it
 * sets whether creation or a change raises an event and which changed attributes count. It also
 * sets what related data to select and which filter parameters tie the event to the page's scope
 * or team. The large workitem selection and the $ScopeContext parameter map come from helper
 * methods that return new objects on every call, so no two EventType entries share a list or
 * dictionary. The entries are pure data; nothing here evaluates the query strings.
 */
using System.Collections.Generic;
using System.Linq;

using ElviRa;
using ElviRa.ServiceLocator;
using ElviRa.Web.Webhook;
namespace ElviRa.Web.WebRealtime
{
    /// <summary>
    /// Holds only static members, and every call builds its lists anew, so a caller may change a
    /// returned configuration without touching any other caller's.
    /// </summary>
    public class PrimaryWorkitemEventTypesConfiguration
    {
        public static List<object> SelectPrimaryWorkitemQuery(string scopeId)
        {
            // The nested parts select the child tasks that are not deleted, the status with its
            // order and rollup state, and the owners' names and usernames. They also select other
            // open workitems whose status matches the updated asset. That last part filters on
            // $ScopeContext, which WithClause binds, alongside $UpdatedAsset; both its tasks and
            // those workitems are sorted by "+Order".
            return new List<object>()
            {
                "Name",
                "Description",
                "AssetState",
                "AssetType",
                new
                {
                    from = "Children:Task", select = new List<string>()
                    {
                        "Name",
                        "AssetState",
                        "AssetType",
                        "Parent",
                        "Number"
                    },
                    sort = new List<string>()
                    {
                        "+Order"
                    },
                    filter = new List<string>()
                    {
                        "AssetState!='Deleted'"
                    }
                },
                new
                {
                    from = "Status", select = new List<string>()
                    {
                        "Name",
                        "Order",
                        "RollupState"
                    }
                },
                "Scope",
                "Team",
                "Number",
                new
                {
                    from = "Owners", select = new List<string>()
                    {
                        "Name",
                        "Username"
                    }
                },
                "ChangeDateUTC",
                "ChangeSets.BuildRuns.@Count",
                "TaggedWith",
                "History[AssetState!='Closed';Status.Now.PrimaryWorkitems=$].Days.@Sum",
                "Order",
                "CreateDateUTC",
                "Super.Number","CreatedBy","Estimate",
                new
                {
                    from = "Scope.Workitems:PrimaryWorkitem", select = new List<string>()
                    {
                        "Number", "Timebox"
                    },
                    filter = new List<string>()
                    {
                        "AssetState!='Closed'",
                        "Status.PrimaryWorkitems=$UpdatedAsset",
                        "Scope=$ScopeContext"
                    },
                    sort = new List<string>()
                    {
                        "+Order"
                    }
                },
                "BlockingIssues[AssetState!='Deleted';AssetState!='Closed'].@Count"
            };
        }
        /// <summary>
        /// Returns a new one-entry map binding the $ScopeContext parameter to scopeId. Every entry
        /// whose filter says Scope=$ScopeContext or Scopes.ParentMeAndUp=$ScopeContext gets its own
        /// instance. Dictionary allows null values, so a null scopeId is stored as is.
        /// </summary>
        public static Dictionary<string, string> WithClause(string scopeId)
        {
            // The key is spelled exactly as the token written in the filter strings, dollar sign
            // included; renaming one side alone leaves them unmatched.
            return new Dictionary<string, string>()
            {
                {
                    "$ScopeContext", scopeId
                }
            };
        }
        /// <summary>
        /// Returns nineteen entries: a created and a changed entry for each of PrimaryWorkitem,
        /// Epic, Task, ChangeSet, BuildRun, StoryStatus, Member, Conversation and Issue, plus a
        /// created-only entry for Expression. Scope-bound entries filter on $ScopeContext. The two
        /// StoryStatus entries filter on Team=$Team with teamId, which the hub passes as null when
        /// no context oid contains "Team". ChangeSet and Conversation entries set neither Filter
        /// nor With, BuildRun sets both to empty collections, and Expression has a filter but no
        /// With.
        /// </summary>
        public static List<EventType> EventStreamConfiguration(string scopeId, string teamId)
        {
            // Only AssetChanged entries carry Attributes; AssetCreated entries leave it unset.
            // Select values mix plain strings, anonymous objects and dictionaries keyed from,
            // select, sort and filter, with nesting up to two levels in the changed Task entry.
            // The Member and changed Conversation entries use a list of strings rather than a list
            // of objects, so Select takes more than one list type.
            return new List<EventType>()
            {
                new EventType {
                    // The first entry covers changes to a PrimaryWorkitem in the page's scope; for
                    // example, Estimate is listed in its Attributes while CreatedBy, though
                    // selected, is not. It reuses SelectPrimaryWorkitemQuery, as the created
                    // PrimaryWorkitem entry does, so both deliver matching payloads.
                    Type = "AssetChanged",
                    Attributes = new List<string>(){
                       "Status", "AssetState", "Name", "Description", "Children", "TaggedWith", "Owners", "Order", "Super","Estimate"
                    },
                    From = "PrimaryWorkitem",
                    Select = SelectPrimaryWorkitemQuery(scopeId),
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },
                new EventType()
                {
                    Type = "AssetChanged",
                    Attributes = new List<string>()
                    {
                        "Status", "AssetState", "Name", "Description", "Owners", "Order"
                    },
                    From = "Epic",
                    Select = new List<object>(){
                        "Name", "Owners","Description","AssetState","AssetType","Number"
                    },
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },
                new EventType()
                {
                    Type = "AssetCreated",
                    From = "Epic",
                    Select = new List<object>(){
                        "Name", "Owners","Description","AssetState","AssetType","CreateDateUTC", "CreatedBy", "Number"
                    },
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },
                new EventType()
                {
                    Type = "AssetCreated",
                    From = "PrimaryWorkitem",
                    Select = SelectPrimaryWorkitemQuery(scopeId),
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },

                new EventType()
                {
                    Type = "AssetCreated",
                    From = "Task",
                    Select = new List<object>()
                    {
                        "Name", "AssetState", "AssetType", new Dictionary<string, string>() {{"from", "Parent"}, {"select", "Number"}}, "Number"
                    },
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },
                new EventType
                {
                    Type = "AssetChanged",
                    From = "Task",
                    Attributes = new List<string>(){
                        "AssetState", "Name", "Order"
                    },
                    Select = new List<object>()
                    {
                        "Name", "AssetState", "AssetType", new Dictionary<string, object>() {{"from", "Parent"}, {"select", new List<object>(){"Number", new Dictionary<string, object>() {{"from", "Children:Task"}, {"select", "Number"}, {"sort", "+Order"}, {"filter", "AssetState!='Deleted'"}}}}}, "Number"
                    },
                    Filter = new List<string>(){"Scope=$ScopeContext"},
                    With = WithClause(scopeId)

                },
                new EventType()
                {
                    Type = "AssetCreated",
                    From = "ChangeSet", Select = new List<object>
                    {
                        "PrimaryWorkitems.Number",
                        new Dictionary<string, string>()
                        {
                            {"from", "BuildRuns"}, {"select", "Status.Name"}
                        }
                    }
                },
                new EventType()
                {
                    Type = "AssetChanged",
                    Attributes = new List<string>(){
                        "PrimaryWorkitems", "BuildRuns"
                    },
                    From = "ChangeSet", Select = new List<object>
                                        {
                                            "PrimaryWorkitems.Number",
                                            new Dictionary<string, string>()
                                            {
                                                {"from", "BuildRuns"}, {"select", "Status.Name"}
                                            }
                                        }
                },
                new EventType()
                {
                    Type = "AssetCreated",
                    From = "BuildRun",
                    Select = new List<object>()
                    {
                        "ChangeSets.PrimaryWorkitems.Number",
                        new Dictionary<string, string>()
                        {
                            {"from", "Status"},
                            {"select", "Name"}
                        }
                    },
                    Filter = new List<string>(),
                    With = new Dictionary<string, string>()
                    
                },
                new EventType()
                {
                    Type = "AssetChanged", From = "BuildRun",
                    Attributes = new List<string>(){"AssetState", "Status", "ChangeSets"},
                    Select = new List<object>()
                    {
                        "ChangeSets.PrimaryWorkitems.Number",
                        new Dictionary<string, string>()
                        {
                            {"from", "Status"},
                            {"select", "Name"}
                        }
                    },
                    Filter = new List<string>(),
                    With = new Dictionary<string, string>()
                },
                new EventType()
                {
                    Type = "AssetCreated", From = "StoryStatus",
                    Select = new List<object>
                        {
                            "Name", "RollupState",
                        new Dictionary<string, object>()
                           {
                           {"from", "Team.SelectedValues:StoryStatus"},
                           {"select", new List<string>() {"Name", "RollupState"}},
                           {"sort", new List<string>(){"+Order"}},
                           {"filter", new List<string>() {"AssetState!='Closed'"}}
                           }
                       },
                    Filter = new List<string>() {"Team=$Team"},
                    With = new Dictionary<string, string>()
                    {
                        {"$Team", teamId}
                    }
                },
                new EventType()
                {
                    Type = "AssetChanged", From = "StoryStatus",
                    Attributes = new List<string>(){"AssetState", "Name", "Order", "RollupState"},
                    Select = new List<object>
                        {
                            "Name", "RollupState",
                            new Dictionary<string, object>()
                            {
                                {"from", "Team.SelectedValues:StoryStatus"},
                                {"select", new List<string>() {"Name", "RollupState"}},
                                {"sort", new List<string>(){"+Order"}},
                                {"filter", new List<string>() {"AssetState!='Closed'"}}
                            }
                        },
                    Filter = new List<string>() {"Team=$Team"},
                    With = new Dictionary<string, string>()
                    {
                        {"$Team", teamId}
                    }
                },
                new EventType()
                {
                    Type = "AssetCreated", From = "Member",
                    Select = new List<string>() {"Name", "Username", "AssetState"},
                    Filter = new List<string>(){"Scopes.ParentMeAndUp=$ScopeContext"},
                    With = WithClause(scopeId)
                },
                new EventType()
                {
                    Type = "AssetChanged", From = "Member",
                    Attributes = new List<string>(){"AssetState", "Name", "Scope"},
                    Select = new List<string>() {"Name", "Username", "AssetState"},
                    Filter = new List<string>(){"Scopes.ParentMeAndUp=$ScopeContext"},
                    With = WithClause(scopeId)
                },
                new EventType()
                {
                    Type = "AssetCreated", From = "Expression",
                    Select = new List<object>()
                    {
                        new Dictionary<string, object>()
                        {
                            {"from", "Author"},
                            {"select", new List<string>()
                            {
                                "Name", "Username"
                            }}
                        },
                        "Content",
                        "Mentions:PrimaryWorkitem.Number",
                        "Mentions:PrimaryWorkitem.MentionedInExpressions.BelongsTo.ContainedExpressions.@Count",
                        "BelongsTo", "InReplyTo","AuthoredAt"
                    },
                    Filter = new List<string>()
                    {
                        "Mentions:PrimaryWorkitem",
                    }
                },

                new EventType()
                {
                    Type = "AssetChanged", From = "Conversation", Attributes = new List<string>{ "Participants" },
                    Select = new List<string>()
                    {
                         "Participants"
                    }
                },
                new EventType()
                {
                   Type = "AssetCreated", From = "Conversation",
                   Select = new List<object>()
                   {
                       {"Participants"}
                   }
              },
              new EventType()
                {
                    Type = "AssetCreated",
                    From = "Issue",
                    Select = new List<object>()
                    {
                        new Dictionary<string, string>()
                        {
                            {"from", "BlockedPrimaryWorkitems"},
                            {"select", "Number"}
                        },
                    },
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                },
                new EventType
                {
                    Type = "AssetChanged",
                    Attributes = new List<string>(){
                        "BlockedPrimaryWorkitems", "AssetState"
                    },
                    From = "Issue",
                    Select = new List<object>()
                    {
                        new Dictionary<string, string>()
                        {
                            {"from", "BlockedPrimaryWorkitems"},
                            {"select", "Number"}
                        },
                    },
                    Filter = new List<string>()
                    {
                        "Scope=$ScopeContext"
                    },
                    With = WithClause(scopeId)
                }
            };
        }
    }
}
