/*
 * Produces, for one scope and one team, the list of live-update subscriptions that
 * EventStreamConfiguration assembles entry by entry. The main work item entries take their payload
 * from SelectQuery, and every entry that filters on $ScopeContext takes its binding from
 * WithClause. The class holds no state, and each method builds new collections on every call, so
 * the methods can be called in any order. A caller can also change a returned list without
 * affecting later calls. Only scopeId and teamId vary between calls; the rest of the definitions
 * are fixed.
 */
using System.Collections.Generic;

namespace ElviRa.Web.WebRealtime
{
	/// <summary>
	/// Builds the subscription definitions that drive live updates for one scope and team: each
	/// entry names an event kind, the asset type it watches, the attributes that trigger it, and
	/// the query run against the changed asset.
	/// </summary>
	public class EventTypesConfiguration {
		/// <summary>
		/// The scopeId argument is not read here; the scope reaches the query only through the
		/// $ScopeContext binding that WithClause supplies.
		/// </summary>
		public List<object> SelectQuery(string scopeId) {
			// Plain strings are attribute paths; anonymous objects are nested sub-queries with
			// their own from, select, sort and filter, so the shape must stay serializable as-is.
			var query = new List<object> {
				"Name",
				"Description",
				"AssetState",
				"AssetType",
				new {
					from = "Children:Task",
					select = new List<string> {
						"Name",
						"AssetState",
						"AssetType",
						"Parent",
						"Number"
					},
					sort = new List<string> {"+Order"},
					filter = new List<string> {
						"AssetState!='Deleted'"
					}
				},
				new {
					from = "Status",
					select = new List<string> {
						"Name",
						"Order",
						"RollupState"
					}
				},
				"Scope",
				"Team",
				"Number",
				new {
					from = "Owners",
					select = new List<string> {"Name", "Username"}
				},
				"ChangeDateUTC",
				"ChangeSets.BuildRuns.@Count",
				"TaggedWith",
				"History[AssetState!='Closed';Status.Now.PrimaryWorkitems=$].Days.@Sum",
				"Order",
				"CreateDateUTC",
				"Super.Number",
				"CreatedBy",
				"Estimate",
				new {
					from = "Scope.Workitems:PrimaryWorkitem",
					select = new List<string> {
						"Number",
						"Timebox"
					},
					filter = new List<string> {
						"AssetState!='Closed'",
						"Status.PrimaryWorkitems=$UpdatedAsset",
						"Scope=$ScopeContext"
					},
					sort = new List<string> {"+Order"}
				},
				"BlockingIssues[AssetState!='Deleted';AssetState!='Closed'].@Count"
			};
			// A new list is built on each call, so the two PrimaryWorkitem entries that call this
			// method each hold their own instance. Nested sub-queries here are anonymous objects
			// with from, select, sort and filter members, while the other entries spell the same
			// keys out in dictionaries. Both forms carry the same key names, so a new sub-query
			// should keep those keys. WithClause binds only $ScopeContext; the $UpdatedAsset token
			// and the bare $ inside the History path get no binding from this class.
			return query;
		}

		/// <summary>
		/// Binds $ScopeContext to the given scope so that filters such as "Scope=$ScopeContext"
		/// resolve; every event type that uses that token must carry this clause.
		/// </summary>
		public Dictionary<string, string> WithClause(string scopeId) {
			// Example: a scopeId of "X" yields one entry mapping "$ScopeContext" to "X". The
			// dictionary is created fresh for each event type that calls this, so entries never
			// share a With instance. A null scopeId is stored as a null value, because Dictionary
			// accepts null values.
			return new Dictionary<string, string> {{"$ScopeContext", scopeId}};
		}

		/// <summary>
		/// The list is ordered by asset type, but each entry stands alone; an AssetChanged entry
		/// fires only when one of its Attributes changes, while AssetCreated entries have no
		/// attribute list.
		/// </summary>
		public List<Webhook.EventType> EventStreamConfiguration(string scopeId, string teamId) {
			// Entries come mostly in created/changed pairs per asset type, but each one carries
			// its own filter and binding. teamId is read only by the two StoryStatus entries,
			// which bind it to $Team. The Member entries limit results with Scopes.ParentMeAndUp
			// rather than Scope. The BuildRun entries set empty Filter and With collections, while
			// the ChangeSet, Expression and Conversation entries set neither, so none of these are
			// limited to the scope by these definitions. The Task entries select the parent
			// differently for creation and change: only a change also returns the parent's
			// ordered, non-deleted child tasks.
			var eventTypes = new List<Webhook.EventType> {
				new Webhook.EventType {
					// Work item changes and creations share SelectQuery so that both events
					// deliver the same payload shape to clients.
					Type = "AssetChanged",
					Attributes = new List<string> {
						"Status",
						"AssetState",
						"Name",
						"Description",
						"Children",
						"TaggedWith",
						"Owners",
						"Order",
						"Super",
						"Estimate"
					},
					From = "PrimaryWorkitem",
					Select = SelectQuery(scopeId),
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					Attributes = new List<string> {
						"Status",
						"AssetState",
						"Name",
						"Description",
						"Owners",
						"Order"
					},
					From = "Epic",
					Select = new List<object> {
						"Name",
						"Owners",
						"Description",
						"AssetState",
						"AssetType",
						"Number"
					},
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Epic",
					Select = new List<object> {
						"Name",
						"Owners",
						"Description",
						"AssetState",
						"AssetType",
						"CreateDateUTC",
						"CreatedBy",
						"Number"
					},
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "PrimaryWorkitem",
					Select = SelectQuery(scopeId),
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Task",
					Select = new List<object> {
						"Name",
						"AssetState",
						"AssetType",
						new Dictionary<string, string> {
							{"from", "Parent"},
							{"select", "Number"}
						},
						"Number"
					},
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					From = "Task",
					Attributes = new List<string> {
						"AssetState",
						"Name",
						"Order"
					},
					Select = new List<object> {
						"Name",
						"AssetState",
						"AssetType",
						new Dictionary<string, object> {
							{"from", "Parent"},
							{
								"select",
								new List<object> {
									"Number",
									new Dictionary<string, object> {
										{"from", "Children:Task"},
										{"select", "Number"},
										{"sort", "+Order"},
										{"filter", "AssetState!='Deleted'"}
									}
								}
							}
						},
						"Number"
					},
					Filter = new List<string> {
						"Scope=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "ChangeSet",
					Select = new List<object> {
						"PrimaryWorkitems.Number",
						new Dictionary<string, string> {
							{"from", "BuildRuns"},
							{"select", "Status.Name"}
						}
					}
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					Attributes = new List<string> {
						"PrimaryWorkitems",
						"BuildRuns"
					},
					From = "ChangeSet",
					Select = new List<object> {
						"PrimaryWorkitems.Number",
						new Dictionary<string, string> {
							{"from", "BuildRuns"},
							{"select", "Status.Name"}
						}
					}
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "BuildRun",
					Select = new List<object> {
						"ChangeSets.PrimaryWorkitems.Number",
						new Dictionary<string, string> {
							{"from", "Status"},
							{"select", "Name"}
						}
					},
					Filter = new List<string>(),
					With = new Dictionary<string, string>()
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					From = "BuildRun",
					Attributes = new List<string> {
						"AssetState",
						"Status",
						"ChangeSets"
					},
					Select = new List<object> {
						"ChangeSets.PrimaryWorkitems.Number",
						new Dictionary<string, string> {
							{"from", "Status"},
							{"select", "Name"}
						}
					},
					Filter = new List<string>(),
					With = new Dictionary<string, string>()
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "StoryStatus",
					Select = new List<object> {
						"Name",
						"RollupState",
						new Dictionary<string, object> {
							{
								"from",
								"Team.SelectedValues:StoryStatus"
							},
							{
								"select",
								new List<string> {"Name", "RollupState"}
							},
							{
								"sort",
								new List<string> {"+Order"}
							},
							{
								"filter",
								new List<string> {"AssetState!='Closed'"}
							}
						}
					},
					Filter = new List<string> {
						"Team=$Team"
					},
					With = new Dictionary<string, string> {
						{"$Team", teamId}
					}
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					From = "StoryStatus",
					Attributes = new List<string> {
						"AssetState",
						"Name",
						"Order",
						"RollupState"
					},
					Select = new List<object> {
						"Name",
						"RollupState",
						new Dictionary<string, object> {
							{
								"from",
								"Team.SelectedValues:StoryStatus"
							},
							{
								"select",
								new List<string> {"Name", "RollupState"}
							},
							{
								"sort",
								new List<string> {"+Order"}
							},
							{
								"filter",
								new List<string> {"AssetState!='Closed'"}
							}
						}
					},
					Filter = new List<string> {
						"Team=$Team"
					},
					With = new Dictionary<string, string> {
						{"$Team", teamId}
					}
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Member",
					Select = new List<string> {"Name", "Username", "AssetState"},
					Filter = new List<string> {"Scopes.ParentMeAndUp=$ScopeContext"},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					From = "Member",
					Attributes = new List<string> {
						"AssetState",
						"Name",
						"Scope"
					},
					Select = new List<string> {"Name", "Username", "AssetState"},
					Filter = new List<string> {
						"Scopes.ParentMeAndUp=$ScopeContext"
					},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Expression",
					Select = new List<object> {
						new Dictionary<string, object> {
							{
								"from",
								"Author"
							},
							{
								"select",
								new List<string> {"Name", "Username"}
							}
						},
						"Content",
						"Mentions:PrimaryWorkitem.Number",
						"Mentions:PrimaryWorkitem.MentionedInExpressions.BelongsTo.ContainedExpressions.@Count",
						"BelongsTo",
						"InReplyTo",
						"AuthoredAt"
					},
					Filter = new List<string> {
						"Mentions:PrimaryWorkitem"
					}
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					From = "Conversation",
					Attributes = new List<string> {
						"Participants"
					},
					Select = new List<string> {
						"Participants"
					}
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Conversation",
					Select = new List<object> {
						"Participants"
					}
				},
				new Webhook.EventType {
					Type = "AssetCreated",
					From = "Issue",
					Select = new List<object> {
						new Dictionary<string, string> {
							{
								"from",
								"BlockedPrimaryWorkitems"
							},
							{"select", "Number"}
						}
					},
					Filter = new List<string> {"Scope=$ScopeContext"},
					With = WithClause(scopeId)
				},
				new Webhook.EventType {
					Type = "AssetChanged",
					Attributes = new List<string> {
						"BlockedPrimaryWorkitems",
						"AssetState"
					},
					From = "Issue",
					Select = new List<object> {
						new Dictionary<string, string> {
							{
								"from",
								"BlockedPrimaryWorkitems"
							},
							{"select", "Number"}
						}
					},
					Filter = new List<string> {"Scope=$ScopeContext"},
					With = WithClause(scopeId)
				}
			};
			// The caller gets a new list with nothing cached between calls. Any filter added to an
			// entry that uses $ScopeContext needs With = WithClause(scopeId) on that same entry,
			// and one that uses $Team needs the teamId binding. Without that binding, the token in
			// the filter has no value supplied from this class. An AssetChanged entry added
			// without Attributes lists no attribute to trigger on.
			return eventTypes;
		}
	}
}
