/*
 * Prefills a new Story from the asset or assets it is created under. For one context,
 * InitializeNewAsset picks a specific initializer by the context's type and returns false when
 * none applies. For a list, InitializeNewAssetFromContextList first derives a team from a
 * StoryStatus when no Team is given, then applies only the first Scope. It next runs each other
 * context through InitializeNewAsset, and when that fails it links the context through a relation
 * attribute instead. The specific initializers read their source through svc and write onto the
 * same asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
namespace ElviRa.Domain.Initializers {
	public class StoryInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var epicType = meta.GetAssetType("Epic");
				var scopeAssetType = meta.GetAssetType("Scope");
				var themeType = meta.GetAssetType("Theme");
				var issueType = meta.GetAssetType("Issue");
				var requestType = meta.GetAssetType("Request");
				var retroType = meta.GetAssetType("Retrospective");
				var roomType = meta.GetAssetType("Room");
				// Type checks run in the order below and the first match wins, so a context type
				// that passes several tests goes to the earliest branch.
				if (context == null || context.IsNull) {
					return false;
				}

				if (context.AssetType.Is(epicType)) {
					return InitializeFromEpic(asset, context, svc, meta);
				}

				if (context.AssetType.Is(scopeAssetType)) {
					return InitializeFromScope(asset, context, meta);
				}

				if (context.AssetType.Is(themeType)) {
					return InitializeFromTheme(asset, context, svc, meta);
				}

				if (context.AssetType.Is(issueType)) {
					return InitializeFromIssue(asset, context, svc, meta);
				}

				if (context.AssetType.Is(requestType)) {
					return InitializeFromRequest(asset, context, svc);
				}

				if (context.AssetType.Is(retroType)) {
					return InitializeFromRetrospective(asset, context, svc, meta);
				}

				if (context.AssetType.Is(roomType)) {
					return InitializeFromRoom(asset, context, svc, meta);
				}

				var ideaAssetType = meta.GetAssetType("Idea");
				if (context.AssetType.Is(ideaAssetType)) {
					return InitializeFromIdea(asset, context, svc);
				}

				return false;
			} catch (RequiredAttributeMissingException ex) {
				var missingAttribute = ex.MissingAttribute;
				var contextString = ex.DestinationAssetType;
				throw new AsseInitializationException(string.Format("InitializeMissingAttribute'{0}'{1}", contextString, missingAttribute), ex);
			} catch (Exception ex) {
				throw new AsseInitializationException("Cannot initialize Story for context " + context, ex);
			}
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			//this should ensure all contexts get a chance to initialize rather than being short-circuited on any returning true.
			var initializedAsset = false;

			// A Team given directly in the list takes precedence. Only without one is the team
			// taken from the first StoryStatus, and only when that status has a team set.
			if(!contextList.Any(oid => oid.AssetType != null && oid.AssetType.Token == "Team")) {
				var storyStatusOids = contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token == "StoryStatus");
				if(storyStatusOids.Any()) {
					var firstStoryStatusOid = storyStatusOids.First();
					var query = new Query2(firstStoryStatusOid);
					query.Select("Team");
					// An empty result here makes the indexing throw, and this method has no catch
					// of its own.
					var storyStatus = svc.Retrieve(query).Assets[0];
					var team = (Oid)storyStatus.GetAttributeValue("Team");
					if(!team.IsNull) {
						asset.SetAttributeValue("Team", team);
					}
				}
			}

			// Only the first Scope in the list is applied, and its result is not counted in the
			// returned flag, so a list holding only Scopes returns false.
			InitializeFromScopes(asset, contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token == "Scope").ToList(), svc, meta);
			// Every remaining context is tried even after one succeeds. The flag is OR-ed, so the
			// result is true when any context initialized or linked the story.
			contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token != "Scope").ForEach(oid => {
				var didInitializeAsset = InitializeNewAsset(asset, oid, svc, meta);

				//Attempt to all secondary heirachy to parent to allow downstream parenting, if available
				if(!didInitializeAsset) {
					// The fallback prefers the story type's primary relation to the context's
					// type, then the first custom, non-canned attribute pointing at that exact
					// type.
					var relation = asset.AssetType.PrimaryRelation(oid.AssetType);
					if(relation == null) {
						var relations = asset.AssetType.GetAllAttributeDefinitions()
							.Where(attr => attr.IsCustom && !attr.IsCanned && attr.RelatedAssetType != null);
						relation = relations.FirstOrDefault(attr => attr.RelatedAssetType.Equals(oid.AssetType));
					}
					if(relation != null) {
						if(relation.IsMultivalue) {
							asset.AddAttributeValue(relation, oid);
						} else {
							object currentValue;
							// A single-value relation is only filled when the story has no value
							// yet, so an earlier context in the list keeps its place.
							if(!asset.TryGetAttributeValue(relation, out currentValue)) {
								asset.SetAttributeValue(relation, oid);
							}
						}

						// Finding a relation counts as success even when an existing value was
						// kept.
						didInitializeAsset = true;
					}
				}

				initializedAsset |= didInitializeAsset;
			});
			return initializedAsset;
		}

		/// <summary>
		/// Returns false for an empty sequence; otherwise it sets Story.Scope from the first scope
		/// and ignores the rest.
		/// </summary>
		public bool InitializeFromScopes(Asset asset, IEnumerable<Oid> scopes, IServices svc, IMetaModel meta) {
			return !scopes.IsEmpty() && InitializeFromScope(asset, scopes.First(), meta);
		}

		private bool InitializeFromIdea(Asset asset, Oid context, IServices svc) {
			var init = new QueryingAttributeInitializer(context, asset, svc);
			init.Copy("Summary", "Name");
			init.Copy("Description", "Description");
			// The Ideas attribute gets the context's key, while InitializeFromRequest below sets
			// Requests to the whole Oid.
			init.Set("Ideas", context.Key);
			return init.Execute();
		}

		private bool InitializeFromEpic(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			// Unlike the request initializer, Team is in this list. The epic itself then becomes
			// the story's Super.
			var toCopy = "Name,Description,Scope,Reference,Source,Team".Split(',');

			var query = new Query2(context);
			Array.ForEach(toCopy, query.Select);
			var epic = svc.Retrieve(query).Assets[0];

			foreach (var attr in toCopy) {
				asset.InsersectingCopy(attr, epic);
			}
			asset.SetAttributeValue("Super", context);
			return true;
		}

		private bool InitializeFromRetrospective(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			var retroScopeAttribute = meta.GetAttributeDefinition("Retrospective.Scope");
			var storyScopeAttribute = meta.GetAttributeDefinition("Story.Scope");
			var storyIdentifiedInAttribute = meta.GetAttributeDefinition("Story.IdentifiedIn");
			var query = new Query2(context);
			query.Selection.Add(retroScopeAttribute);
			// The retrospective's scope is copied as read, null included, and the retrospective is
			// recorded as IdentifiedIn.
			var retro = svc.Retrieve(query).Assets[0];

			asset.SetAttributeValue(storyScopeAttribute, retro.GetAttribute(retroScopeAttribute).Value);
			asset.SetAttributeValue(storyIdentifiedInAttribute, context);
			return true;
		}

		private bool InitializeFromRequest(Asset asset, Oid context, IServices svc) {
			// Copies run through QueryingAttributeInitializer, so a request that cannot be read
			// returns false, and required story attributes are not blanked by empty request
			// values.
			var init = new QueryingAttributeInitializer(context, asset, svc);
			init.Copy("Name", "Name");
			init.Copy("Description", "Description");
			init.Copy("Scope", "Scope");
			init.Copy("RequestedBy", "RequestedBy");
			init.Copy("Source", "Source");
			init.Copy("Reference", "Reference");
			init.Set("Requests", context);
			return init.Execute();
		}

		private bool InitializeFromRoom(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			var scopeType = meta.GetAssetType("Scope");
			var query = new Query2(context);
			query.Select("Team");
			query.Select("Scope");
			query.Select("ScopeLabel");
			query.Select("Schedule");
			// The filter in the path limits this to a default scope that is not closed; only such
			// a scope is used directly below.
			query.Select("DefaultScope[AssetState!='Closed']");
			query.Select("DefaultCustomer");
			var queryResult = svc.Retrieve(query);
			if(queryResult.Assets.Count == 0) {
				return false;
			}

			var room = queryResult.GetOnlyAsset();
			var team = (Oid)room.GetAttributeValue("Team");
			var roomScope = (Oid)room.GetAttributeValue("Scope");
			var schedule = (Oid)room.GetAttributeValue("Schedule");
			var scopeLabel = (Oid)room.GetAttributeValue("ScopeLabel");
			var defaultScope = (Oid)room.GetAttributeValue("DefaultScope[AssetState!='Closed']");
			var customer = (Oid) room.GetAttributeValue("DefaultCustomer");
			Oid chosenScope;
			const string sortAttrName = "Name";

			if (defaultScope != Oid.Null) {
				chosenScope = defaultScope;
			}
			else {
				// Searches open scopes sorted by name, narrowed by whichever of the room's scope,
				// scope label and schedule the room has.
				var scopeQuery = new Query2(scopeType);
				scopeQuery.Filter.Exclude(scopeType.GetAttributeDefinition("AssetState"), AssetState.Closed);

				if (!roomScope.IsNull) {
					scopeQuery.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp"), roomScope);
				}
				if (!scopeLabel.IsNull) {
					scopeQuery.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp.ScopeLabels"), scopeLabel);
				}
				if (!schedule.IsNull) {
					scopeQuery.Filter.Include(scopeType.GetAttributeDefinition("Schedule"), schedule);
				}

				scopeQuery.OrderBy = scopeQuery.OrderBy.MajorSort(scopeType.GetAttributeDefinition(sortAttrName), Order.Ascending);
				var filteredScopes = svc.Retrieve(scopeQuery).Assets.AsOidCollection();
				// The room's own scope wins when it passes the filters; otherwise the first by
				// name is used. With results Alpha and Beta and room scope Beta, Beta is chosen;
				// with room scope Gamma, Alpha is chosen.
				chosenScope = filteredScopes.Contains(roomScope) ? roomScope : filteredScopes.First();
			}

			asset.SetAttributeValue("Scope", chosenScope);

			// Scope is always written; team and customer are written only when the room has them.
			if (!team.IsNull) {
				asset.SetAttributeValue("Team", team);
			}
			if (!customer.IsNull) {
				asset.SetAttributeValue("Customer", customer);
			}

			return true;
		}

		private bool InitializeFromIssue(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			var issueNameAttribute = meta.GetAttributeDefinition("Issue.Name");
			var issueDescriptionAttribute = meta.GetAttributeDefinition("Issue.Description");
			var issueScopeAttribute = meta.GetAttributeDefinition("Issue.Scope");
			var issueSourceAttribute = meta.GetAttributeDefinition("Issue.Source");
			var issueReferenceAttribute = meta.GetAttributeDefinition("Issue.Reference");
			var issueIdentifiedByAttribute = meta.GetAttributeDefinition("Issue.IdentifiedBy");
			var issueTeamAttribute = meta.GetAttributeDefinition("Issue.Team");
			var storyNameAttribute = meta.GetAttributeDefinition("Story.Name");
			var storyDescriptionAttribute = meta.GetAttributeDefinition("Story.Description");
			var storyScopeAttribute = meta.GetAttributeDefinition("Story.Scope");
			var storyIssuesAttribute = meta.GetAttributeDefinition("Story.Issues");
			var storySourceAttribute = meta.GetAttributeDefinition("Story.Source");
			var storyReferenceAttribute = meta.GetAttributeDefinition("Story.Reference");
			var storyRequestByAttribute = meta.GetAttributeDefinition("Story.RequestedBy");
			var storyTeamAttribute = meta.GetAttributeDefinition("Story.Team");
			var query = new Query2(context);
			query.Selection.Add(issueNameAttribute);
			query.Selection.Add(issueDescriptionAttribute);
			query.Selection.Add(issueScopeAttribute);
			query.Selection.Add(issueSourceAttribute);
			query.Selection.Add(issueReferenceAttribute);
			query.Selection.Add(issueIdentifiedByAttribute);
			query.Selection.Add(issueTeamAttribute);
			// All seven fields are copied as read, nulls included. The issue's IdentifiedBy
			// becomes the story's RequestedBy, and the issue is added to the story's Issues.
			var issue = svc.Retrieve(query).Assets[0];
			asset.SetAttributeValue(storyNameAttribute, issue.GetAttribute(issueNameAttribute).Value);
			asset.SetAttributeValue(storyDescriptionAttribute, issue.GetAttribute(issueDescriptionAttribute).Value);
			asset.SetAttributeValue(storyScopeAttribute, issue.GetAttribute(issueScopeAttribute).Value);
			asset.SetAttributeValue(storySourceAttribute, issue.GetAttribute(issueSourceAttribute).Value);
			asset.SetAttributeValue(storyReferenceAttribute, issue.GetAttribute(issueReferenceAttribute).Value);
			asset.SetAttributeValue(storyRequestByAttribute, issue.GetAttribute(issueIdentifiedByAttribute).Value);
			asset.SetAttributeValue(storyTeamAttribute, issue.GetAttribute(issueTeamAttribute).Value);
			asset.AddAttributeValue(storyIssuesAttribute, context);
			return true;
		}

		private bool InitializeFromTheme(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			var parentToScope = meta.GetAttributeDefinition("Theme.Scope");
			var query = new Query2(context);
			query.Selection.Add(parentToScope);
			var parent = svc.Retrieve(query).Assets[0];
			var parentScope = (Oid)parent.GetAttribute(parentToScope).Value;
			var parentOid = context;

			// A theme without a scope yields false and leaves the story untouched. In the list
			// path, the fallback may still link the theme through a relation.
			if (parentScope == null || parentScope.IsNull) {
				return false;
			}

			var childToScope = meta.GetAttributeDefinition("Story.Scope");
			var childToParent = meta.GetAttributeDefinition("Story.Parent");

			asset.SetAttributeValue(childToScope, parentScope);
			asset.SetAttributeValue(childToParent, parentOid);
			return true;
		}

		/// <summary>
		/// Needs no query: the context Oid itself becomes Story.Scope.
		/// </summary>
		private bool InitializeFromScope(Asset asset, Oid context, IMetaModel meta) {
			var scope = meta.GetAttributeDefinition("Story.Scope");
			asset.SetAttributeValue(scope, context);
			return true;
		}
	}
}
