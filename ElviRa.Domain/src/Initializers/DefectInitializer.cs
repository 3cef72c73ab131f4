/*
 * Prefills a new defect from the asset it is created in. InitializeNewAsset checks the context oid
 * against Issue, Request, Theme, Epic, Room and Scope, and passes it to the matching private
 * helper. That helper queries the context through the services and copies or links values onto the
 * defect. InitializeNewAssetFromContextList handles several contexts at once: it may take the team
 * from a story status, applies the first scope, then runs each other context through
 * InitializeNewAsset. When no helper applies, it falls back to linking the context through a
 * relation attribute of the defect type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Contract;
using static ElviRa.Extensions;
using ElviRa.Utility.Extensions;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers {
    public class DefectInitializer : IAssetInitializer {

        #region IAssetInitializer Members

        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            try 
            {
                IAssetType issueType = meta.GetAssetType("Issue");
                IAssetType requestType = meta.GetAssetType("Request");
                IAssetType themeType = meta.GetAssetType("Theme");
                IAssetType epicType = meta.GetAssetType("Epic");
                IAssetType roomType = meta.GetAssetType("Room");
                IAssetType scopeType = meta.GetAssetType("Scope");

                // Without a context there is nothing to copy from, so the defect is left as it was
                // and false tells the caller nothing was applied.
                if (context == null || context.IsNull) {
                    return false;
                }

                // The checks run in this order and the first match decides which helper fills the
                // defect; a context of none of these types gives false.
                if (context.AssetType.Is(issueType)) {
                    return InitializeFromIssue(asset, context, svc, meta);
                }

                if (context.AssetType.Is(requestType)) {
                    // This helper takes the context first and the defect last, unlike its
                    // siblings.
                    return InitializeFromRequest(context, svc, asset);
                }

                if (context.AssetType.Is(themeType)) {
                    return InitializeFromTheme(asset, context, svc, meta);
                }

                if (context.AssetType.Is(epicType)) {
                    return InitializeFromEpic(asset, context, svc, meta);
                }

                if (context.AssetType.Is(roomType)) {
                    return InitializeFromRoom(asset, context, svc, meta);
                }

                if (context.AssetType.Is(scopeType)) {
                    return InitializeFromScope(asset, context, meta);
                }

                return false;
            }
            catch (Exception ex) {
                // Every failure inside a helper, such as a query that does not return the expected
                // row, reaches the caller as a DataException naming the context.
                throw new DataException("Cannot initialize Defect for context " + context, ex);
            }
        }

        /// <summary>
        /// Returns true when at least one non-scope context was applied, either by
        /// InitializeNewAsset or through a relation attribute. Example: for a Scope S and an Epic
        /// E, the defect first gets S as its scope, then E runs through InitializeFromEpic, which
        /// also passes Scope to InsersectingCopy, and the result is true.
        /// </summary>
        public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
          bool initializedAsset = false;
          // A team is derived from a story status only when no Team oid is in the list, so an
          // explicit team context is not replaced by this step.
          if (!contextList.Any(oid => oid.AssetType != null && oid.AssetType.Token == "Team")) {
            IEnumerable<Oid> storyStatusOids = contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token == "StoryStatus");

            if (storyStatusOids.Any()) {
              // Only the first StoryStatus oid is consulted; Assets[0] assumes the query returned
              // that status, and a status without a team leaves Team unset.
              var firstStoryStatusOid = storyStatusOids.First();
              IQuery2 queryTeam = new Query2(firstStoryStatusOid);
              queryTeam.Select("Team");
              Asset storyStatusTeam = svc.Retrieve(queryTeam).Assets[0];
              var teamOfStatus  = (Oid) storyStatusTeam.GetAttributeValue("Team");
              if (!teamOfStatus.IsNull) {
                asset.SetAttributeValue("Team", teamOfStatus);
              }
            }
          }

          // Only the first Scope oid is applied here and its boolean result is discarded, so
          // scopes alone never make this method return true; the loop below excludes scopes so
          // they are not applied twice.
          InitializeFromScopes(asset, contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token == "Scope").ToList(), svc, meta);

          // Oids without an asset type are skipped entirely; an exception from InitializeNewAsset
          // leaves the loop, so later contexts are not applied.
          contextList.Where(oid => oid.AssetType != null && oid.AssetType.Token != "Scope").ForEach(oid => {
              bool didInitializeAsset = InitializeNewAsset(asset, oid, svc, meta);

              if (!didInitializeAsset) {
                  // When no helper used the context, the defect type's primary relation to the
                  // context's type is tried first.
                  var relation = asset.AssetType.PrimaryRelation(oid.AssetType);

                  // The fallback is the first custom, non-canned attribute whose related type
                  // equals the context's type.
                  if (relation == null) {
                      var possibleRelated = asset.AssetType
                                                  .GetAllAttributeDefinitions()
                                                  .Where(attr => attr.IsCustom && !attr.IsCanned &&
                                                                 attr.RelatedAssetType != null);

                      relation =
                          possibleRelated.FirstOrDefault(attr => attr.RelatedAssetType.Equals(oid.AssetType));
                  }


                  if (relation != null) {
                      // A multi-value relation gains the oid; a single-value relation is set only
                      // when TryGetAttributeValue finds no value yet, so the first context of that
                      // type wins over later ones.
                      if (relation.IsMultivalue) {
                          asset.AddAttributeValue(relation, oid);
                      }
                      else {
                          object existAttrValue;
                          if (!asset.TryGetAttributeValue(relation, out existAttrValue)) {
                              asset.SetAttributeValue(relation, oid);
                          }
                      }
                      // Finding a relation counts as success even when the single-value case kept
                      // the earlier value.
                      didInitializeAsset = true;
                  }
              }

              // OR-accumulation means one success anywhere makes the whole call return true.
              initializedAsset |= didInitializeAsset;
          });

          return initializedAsset;
        }

        /// <summary>
        /// An empty sequence gives false without touching the defect; otherwise only the first
        /// scope is applied and true is returned.
        /// </summary>
        public bool InitializeFromScopes(Asset asset, IEnumerable<Oid> scopes, IServices svc, IMetaModel meta) {
          return !scopes.IsEmpty() && InitializeFromScope(asset, scopes.First(), meta);
        }

        /// <summary>
        /// Reads the theme's scope. A theme without a scope returns false and sets nothing, not
        /// even the parent. Otherwise the defect takes that scope and has the theme as
        /// Defect.Parent.
        /// </summary>
        private static bool InitializeFromTheme(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            IAttributeDefinition themeScopeAtt = meta.GetAttributeDefinition("Theme.Scope");
            IQuery2 getThemeScope = new Query2(context);
            getThemeScope.Selection.Add(themeScopeAtt);
            Asset themeScope = svc.Retrieve(getThemeScope).Assets[0];
            var scope = (Oid) themeScope.GetAttribute(themeScopeAtt).Value;
            var theme = context;
            if (scope == null || scope.IsNull) {
                return false;
            }

            IAttributeDefinition defectScopeAtt = meta.GetAttributeDefinition("Defect.Scope");
            IAttributeDefinition defectParentAtt = meta.GetAttributeDefinition("Defect.Parent");

            asset.SetAttributeValue(defectScopeAtt, scope);
            asset.SetAttributeValue(defectParentAtt, theme);
            return true;
        }

        /// <summary>
        /// Reads the issue in one query and copies its name, description, scope, source, reference
        /// and team, with IdentifiedBy going to Defect.FoundBy. The issue is then added to the
        /// multi-value Defect.Issues. Once the issue is read this always returns true.
        /// </summary>
        private static bool InitializeFromIssue(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            IAttributeDefinition issueNameAtt = meta.GetAttributeDefinition("Issue.Name");
            IAttributeDefinition issueDescAtt = meta.GetAttributeDefinition("Issue.Description");
            IAttributeDefinition issueScopeAtt = meta.GetAttributeDefinition("Issue.Scope");
            IAttributeDefinition issueSourceAtt = meta.GetAttributeDefinition("Issue.Source");
            IAttributeDefinition issueRefAtt = meta.GetAttributeDefinition("Issue.Reference");
            IAttributeDefinition issueIdentifiedByAtt = meta.GetAttributeDefinition("Issue.IdentifiedBy");
            IAttributeDefinition issueTeam = meta.GetAttributeDefinition("Issue.Team");

            IAttributeDefinition defectNameAtt = meta.GetAttributeDefinition("Defect.Name");
            IAttributeDefinition defectDescAtt = meta.GetAttributeDefinition("Defect.Description");
            IAttributeDefinition defectScopeAtt = meta.GetAttributeDefinition("Defect.Scope");
            IAttributeDefinition defectIssuesAtt = meta.GetAttributeDefinition("Defect.Issues");
            IAttributeDefinition defectSourceAtt = meta.GetAttributeDefinition("Defect.Source");
            IAttributeDefinition defectRefAtt = meta.GetAttributeDefinition("Defect.Reference");
            IAttributeDefinition defectFoundByAtt = meta.GetAttributeDefinition("Defect.FoundBy");
            IAttributeDefinition defectTeamAtt = meta.GetAttributeDefinition("Defect.Team");

            IQuery2 queryIssue = new Query2(context);
            queryIssue.Selection.Add(issueNameAtt);
            queryIssue.Selection.Add(issueDescAtt);
            queryIssue.Selection.Add(issueScopeAtt);
            queryIssue.Selection.Add(issueSourceAtt);
            queryIssue.Selection.Add(issueRefAtt);
            queryIssue.Selection.Add(issueIdentifiedByAtt);
            queryIssue.Selection.Add(issueTeam);
            QueryResult results = svc.Retrieve(queryIssue);
            // Assumes the query returned the issue as its first asset.
            Asset issue = results.Assets[0];

            asset.SetAttributeValue(defectNameAtt, issue.GetAttribute(issueNameAtt).Value);
            asset.SetAttributeValue(defectDescAtt, issue.GetAttribute(issueDescAtt).Value);
            asset.SetAttributeValue(defectScopeAtt, issue.GetAttribute(issueScopeAtt).Value);
            asset.SetAttributeValue(defectSourceAtt, issue.GetAttribute(issueSourceAtt).Value);
            asset.SetAttributeValue(defectRefAtt, issue.GetAttribute(issueRefAtt).Value);
            asset.SetAttributeValue(defectFoundByAtt, issue.GetAttribute(issueIdentifiedByAtt).Value);
            asset.SetAttributeValue(defectTeamAtt, issue.GetAttribute(issueTeam).Value);

            asset.AddAttributeValue(defectIssuesAtt, context);

            return true;
        }

        /// <summary>
        /// newRequest is the defect being built. Each Copy pairs a request attribute with the
        /// defect attribute it fills, so RequestedBy lands in FoundBy. Set links the request itself
        /// through Requests, and Execute's result is returned.
        /// </summary>
        private bool InitializeFromRequest(Oid context, IServices svc, Asset newRequest) {
            QueryingAttributeInitializer initializer = new QueryingAttributeInitializer(context, newRequest, svc);
            initializer.Copy("Name", "Name");
            initializer.Copy("Description", "Description");
            initializer.Copy("Scope", "Scope");
            initializer.Copy("RequestedBy", "FoundBy");
            initializer.Copy("Source", "Source");
            initializer.Copy("Reference", "Reference");
            initializer.Set("Requests", context);

            return initializer.Execute();
        }

        /// <summary>
        /// Takes the team and a default scope from the room; an empty room query gives false and
        /// leaves the defect unchanged.
        /// </summary>
        private bool InitializeFromRoom(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            IAssetType scopeType = meta.GetAssetType("Scope");
            IQuery2 query = new Query2(context);
            query.Select("Team");
            query.Select("Scope");
            query.Select("ScopeLabel");
            query.Select("Schedule");
            query.Select("DefaultScope[AssetState!='Closed']");

            QueryResult queryResult = svc.Retrieve(query);
            if (queryResult.Assets.Count == 0) {
                return false;
            }

            Asset room = queryResult.GetOnlyAsset();
            var teamOid = (Oid) room.GetAttributeValue("Team");
            var scopeOid = (Oid) room.GetAttributeValue("Scope");
            var schedule = (Oid) room.GetAttributeValue("Schedule");
            var scopeLabel = (Oid) room.GetAttributeValue("ScopeLabel");
            // The selection token keeps only a non-closed DefaultScope, so a closed default reads
            // as Oid.Null and leads to the scope search below.
            var defaultScopeOid = (Oid) room.GetAttributeValue("DefaultScope[AssetState!='Closed']");

            Oid defaultScope;
            if (defaultScopeOid != Oid.Null) {
                defaultScope = defaultScopeOid;
            } else {
                // Without an open default, open scopes are searched, narrowed only by whichever of
                // the room's scope (through ParentMeAndUp), scope label and schedule are set, and
                // sorted by name.
                IQuery2 queryScopes = new Query2(scopeType);
                queryScopes.Filter.Exclude(scopeType.GetAttributeDefinition("AssetState"), AssetState.Closed);
                if (!scopeOid.IsNull) {
                    queryScopes.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp"), scopeOid);
                }
                if (!scopeLabel.IsNull) {
                    queryScopes.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp.ScopeLabels"), scopeLabel);
                }
                if (!schedule.IsNull) {
                    queryScopes.Filter.Include(scopeType.GetAttributeDefinition("Schedule"), schedule);
                }
                queryScopes.OrderBy = queryScopes.OrderBy.MajorSort(scopeType.GetAttributeDefinition("Name"), Order.Ascending);
                OidCollection queryScopeResult = svc.Retrieve(queryScopes).Assets.AsOidCollection();
                // The room's own scope is preferred if it is among the matches, else the first by
                // name. For example, with matches Alpha and Beta and room scope Beta the result is
                // Beta, and with room scope Gamma it is Alpha. With no matches First() throws,
                // which ends in a DataException.
                defaultScope = queryScopeResult.Contains(scopeOid) ? scopeOid : queryScopeResult.First();
            }

            asset.SetAttributeValue("Scope", defaultScope);
            // A room without a team leaves any team already on the defect in place.
            if (!teamOid.IsNull) {
                asset.SetAttributeValue("Team", teamOid);
            }
            return true;
        }

        private bool InitializeFromEpic(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            // Selects six epic attributes in one query and passes each to InsersectingCopy, then
            // links the epic as Super; once the epic is read this always returns true.
            string[] attrs = "Name,Description,Scope,Reference,Source,Team".Split(',');
            IQuery2 query = new Query2(context);
            Array.ForEach(attrs, x => query.Select(x));
            Asset epic = svc.Retrieve(query).Assets[0];
            foreach (string attr in attrs) {
                asset.InsersectingCopy(attr, epic);
            }
            asset.SetAttributeValue("Super", context);
            return true;
        }

        /// <summary>
        /// Sets Defect.Scope to the scope context and always reports success.
        /// </summary>
        private bool InitializeFromScope(Asset asset, Oid context, IMetaModel meta) {
            asset.SetAttributeValue(meta.GetAttributeDefinition("Defect.Scope"), context);
            return true;
        }

        #endregion
    }
}
