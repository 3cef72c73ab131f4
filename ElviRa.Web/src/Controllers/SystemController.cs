/*
 * Provides admin tools behind the ManageConfig privilege. They cover a member and column overview,
 * deletion of user profiles and customizations (answered with localized text), and a Team Status
 * Mover. The mover lists eligible teams and finds the one scope tied to the chosen team. It then
 * checks each StoryStatus selected in that scope's schemes. When called with move=true and no
 * status conflicts, it batch-saves each status with the team set and its scheme selections
 * removed, then redirects back to the listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Localization;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Models;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;
using IDatabase = ElviRa.Web.Persistence.IDatabase;
using Login = ElviRa.Web.Models.Login;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Controllers
{
    [RequiresPrivilege(new string[] { "ManageConfig" }, Order = 7)]
    public class SystemController : IceNineController
    {
        private readonly ILocalizerResolver _loc;
        private readonly IRetrieveData _retrieveData;
        private readonly IMetaModel _metaModel;
        private readonly IUrlHelper _urlHelper;
        private readonly IAssetSaver _assetSaver;

        public SystemController(ILocalizerResolver loc, IRetrieveData retrieveData, IMetaModel metaModel,
            IUrlHelper urlHelper, IAssetSaver assetSaver)
        {
            _loc = loc;
            _retrieveData = retrieveData;
            _metaModel = metaModel;
            _urlHelper = urlHelper;
            _assetSaver = assetSaver;
        }

        public ActionResult Admin()
        {
            IDatabase database = Locator.Resolve<IDatabase>();
            // Only assets that have a Username attribute are listed as members.
            IEnumerable<SystemAdminViewModel.MemberViewModel> memberViewModels = database.FindAllFiltered<SystemAdminViewModel.MemberViewModel>(
                m => m.WhereExists("Username"));
            var columns = Locator.Resolve<IColumnManager>().GetAllColumns();
            SystemAdminViewModel viewModel = new SystemAdminViewModel(memberViewModels, columns);
            return View(viewModel);
        }

        public ActionResult TeamStatusMover(string team = null, bool move = false)
        {
            // The feature check guards both the preview and the move path, answering 404 when Team
            // Workspaces is hidden.
            if (!"TeamWorkspaces".IsFeatureVisible())
            {
                throw new HttpException(404, "Team Workspaces not enabled.");
            }

            if (move)
            {
                // On a move, nothing checks that the team is listed. The statuses are moved only
                // when the team has exactly one scope and none of its statuses conflict.
                Tuple<string, string> moveScope = GetScopeForTeam(team);
                if (moveScope.Item1 != null && GetAndValidateStatusesForTeamAndScope(team, moveScope.Item2).Item1)
                {
                    MoveStatusesFromScopeToTeam(team, moveScope.Item2);
                }
                // The redirect carries no team, so the follow-up GET shows only the team list. A
                // skipped move gives no message.
                return RedirectToAction("TeamStatusMover");
            }
            
            ViewData["url"] = _urlHelper.Action("TeamStatusMover", "System");
            Dictionary<string, string> teams = GetTeams();
            ViewData["teams"] = teams;

            // A missing team, or one whose token isn't among the listed teams, shows only the
            // list. Note that the dictionary values are tokens, not names.
            if (team == null || !teams.ContainsValue(team))
            {
                return View();
            }

            ViewData["selectedTeam"] = team;
            Tuple<string, string> scopeResult = GetScopeForTeam(team);

            // A null Item1 marks failure, and Item2 then holds the localized message instead of a
            // scope token.
            if (scopeResult.Item1 == null)
            {
                ViewData["error"] = scopeResult.Item2;
                return View();
            }
            
            ViewData["selectedScope"] = scopeResult.Item2;

            Tuple<bool, Dictionary<string, string>> statusResult = GetAndValidateStatusesForTeamAndScope(team, scopeResult.Item2);

            // An invalid result still fills "statuses", but with the conflicting statuses only, so
            // the view lists what blocks the move.
            if (!statusResult.Item1)
            {
                ViewData["error"] = _loc.Resolve("System'TeamStatusMover'Invalid");
            }

            ViewData["statuses"] = statusResult.Item2;
            
            return View();
        }

        [HttpPost]
        public ActionResult DeleteAllProfiles()
        {
            // Unlike DeleteProfile, which passes one member's ProfileKey, this passes null.
            Global.DeleteUserLayer(null);
            return LocalizedContent("System'DeleteAllProfilesComplete");
        }

        [HttpPost]
        public ActionResult DeleteProfile(string username)
        {
            // A blank username, or one with no matching login, falls through to the "Incomplete"
            // message rather than an error.
            if(!username.IsBlank())
            {
                Login member = Locator.Resolve<IMemberService>().GetLoginByUsername(username);
                if(member != null)
                {
                    Global.DeleteUserLayer(member.ProfileKey);
                    // The member's config filters are cleared as well as the user layer, using the
                    // member oid key cast to int.
                    Locator.Resolve<IConfigFilterService>().ClearUsersConfigFilters((int)member.Oid.Key);
                    return LocalizedContent("System'DeleteProfileComplete");
                }
            }
            return LocalizedContent("System'DeleteProfileIncomplete");
        }

        [HttpPost]
        public ActionResult DeleteCustomizations(int? memberID)
        {
            if(!memberID.HasValue)
            {
                // Without a member id, nothing is cleared.
                return LocalizedContent("System'DeleteCustomizationsIncomplete");
            }
            
            IEntitySpaceManager entitySpaceManager = Locator.Resolve<IEntitySpaceManager>();
            IEntitySpaceStore entitySpaceStore = entitySpaceManager.GetUserEntitySpaceStore();
            // Only the user entity space entry for this member id is cleared.
            entitySpaceStore[memberID.Value].Clear();
            return LocalizedContent("System'DeleteCustomizationsComplete");
        }

        #region Private Methods

        private ActionResult LocalizedContent(string tag)
        {
            // The tag is resolved through the localizer and returned as plain content.
            string response = _loc.Resolve(tag);

            return Content(response);
        }

        // Maps team name to token. Teams that already have StoryStatus selected values, and closed
        // teams, are left out. Teams that share a name are told apart by their token.
        private Dictionary<string, string> GetTeams()
        {
            IAssetType teamAsset = _metaModel.GetAssetType("Team");
            Query2 teamQuery = new Query2(teamAsset);
            IAttributeDefinition teamNameAttr = teamAsset.GetAttributeDefinition("Name");
            teamQuery.Selection.Add(teamNameAttr);
            teamQuery.Filter2.FromToken("-SelectedValues:StoryStatus", teamAsset);
            teamQuery.Filter2.FromToken("AssetState!='Closed'", teamAsset);
            // Names are grouped so that duplicates get their token appended. For example, two
            // teams named "Alpha" with tokens T1 and T2 become "Alpha (T1)" and "Alpha (T2)",
            // while a unique "Beta" stays "Beta". ToDictionary throws if two resulting keys are
            // equal.
            return _retrieveData.Retrieve(teamQuery).Assets
                .GroupBy(asset => asset.GetAttributeValue(teamNameAttr).ToString())
                .SelectMany(group => group.Select(asset => new KeyValuePair<string, string>(
                    group.Count() > 1 ? group.Key + " (" + asset.Oid.Momentless.Token + ")" : group.Key,
                    asset.Oid.Momentless.Token)))
                .ToDictionary(
                    pair => pair.Key,
                    pair => pair.Value
                );
        }

        // On success, Item1 is the scope name and Item2 its token. On failure, Item1 is null and
        // Item2 a localized error. The filters keep scopes that own their scheme and that have the
        // given team's open, status-bearing primary workitems at or below them.
        private Tuple<string, string> GetScopeForTeam(string team)
        {
            IAssetType scopeAsset = _metaModel.GetAssetType("Scope");
            Query2 scopeQuery = new Query2(scopeAsset);
            IAttributeDefinition scopeNameAttr = scopeAsset.GetAttributeDefinition("Name");
            
            scopeQuery.Filter2.FromToken("Scheme.OwnedByScope=$", scopeAsset);
            scopeQuery.Filter2.FromToken("ChildrenMeAndDown[Scheme.Scopes=$;Workitems:PrimaryWorkitem[Status;AssetState!='Closed'].Team=$Team]", scopeAsset);

            // The team token is bound to $Team in the second filter.
            scopeQuery.FilterContext.Add("$Team", team);
            scopeQuery.Selection.Add(scopeNameAttr);

            AssetList scopes = _retrieveData.Retrieve(scopeQuery).Assets;

            // Exactly one matching scope succeeds, more than one reports MultipleTeamSchemes, and
            // none reports NoTeamScheme.
            if (scopes.Count == 1)
            {
                return new Tuple<string, string>(scopes.First().GetAttributeValue(scopeNameAttr).ToString(), scopes.First().Oid.Momentless.Token);
            }
            
            if (scopes.Count > 1)
            {
                return new Tuple<string, string>(null, _loc.Resolve("System'TeamStatusMover'MultipleTeamSchemes"));
            }

            return new Tuple<string, string>(null, _loc.Resolve("System'TeamStatusMover'NoTeamScheme"));
        }

        private Tuple<bool, Dictionary<string, string>> GetAndValidateStatusesForTeamAndScope(string team, string scope)
        {
            AssetList statuses = GetStatusesForTeamAndScope(team, scope);
            // The attribute definitions are rebuilt from the same strings
            // GetStatusesForTeamAndScope selects, so their values can be read back from the
            // returned assets.
            IAssetType statusAsset = _metaModel.GetAssetType("StoryStatus");
            IAttributeDefinition statusNameAttr = statusAsset.GetAttributeDefinition("Name");
            IAttributeDefinition statusSelectedSchemeCountAttr = statusAsset.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Closed'].Status.SelectedInSchemes[AssetState!='Closed'].@DistinctCount");
            IAttributeDefinition statusTeamCountAttr = statusAsset.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Closed'].Team.@DistinctCount");
            Dictionary<string, string> goodStatuses = new Dictionary<string, string>();
            Dictionary<string, string> badStatuses = new Dictionary<string, string>();
            
            foreach (Asset status in statuses)
            {
                string name = status.GetAttributeValue(statusNameAttr).ToString();
                // Both counts are parsed from their string form, and int.Parse throws if a value
                // isn't numeric.
                int selectedSchemeCount = int.Parse(status.GetAttributeValue(statusSelectedSchemeCountAttr).ToString());
                int teamCount = int.Parse(status.GetAttributeValue(statusTeamCountAttr).ToString());

                // A status conflicts when its open workitems reach more than one open scheme or
                // more than one team. For example, a status used by open stories of teams A and B
                // has teamCount 2 and is treated as bad.
                if (selectedSchemeCount > 1 || teamCount > 1)
                {
                    badStatuses.Add(name, status.Oid.Momentless.Token);
                    continue;
                }
                
                // Status names serve as keys, and Dictionary.Add throws if two returned statuses
                // share a name.
                goodStatuses.Add(name, status.Oid.Momentless.Token);
            }

            // With no statuses at all, the result is valid with an empty list.
            bool isValid = badStatuses.Count <= 0;
            return new Tuple<bool, Dictionary<string, string>>(isValid, isValid ? goodStatuses : badStatuses);
        }

        private AssetList GetStatusesForTeamAndScope(string team, string scope)
        {
            IAssetType statusAsset = _metaModel.GetAssetType("StoryStatus");
            Query2 statusQuery = new Query2(statusAsset);
            IAttributeDefinition statusNameAttr = statusAsset.GetAttributeDefinition("Name");
            IAttributeDefinition statusSelectedSchemesAttr = statusAsset.GetAttributeDefinition("SelectedInSchemes");
            IAttributeDefinition statusSelectedSchemeCountAttr = statusAsset.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Closed'].Status.SelectedInSchemes[AssetState!='Closed'].@DistinctCount");
            IAttributeDefinition statusTeamCountAttr = statusAsset.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Closed'].Team.@DistinctCount");
            statusQuery.Selection.Add(statusNameAttr, statusSelectedSchemesAttr, statusSelectedSchemeCountAttr, statusTeamCountAttr);
            // Only statuses selected in an open scheme that includes the given scope are returned.
            statusQuery.Filter.Include(statusAsset.GetAttributeDefinition("SelectedInSchemes[AssetState!='Closed'].Scopes"), Oid.FromToken(scope, _metaModel));
            return _retrieveData.Retrieve(statusQuery).Assets;
        }


        private void MoveStatusesFromScopeToTeam(string team, string scope)
        {
            // Every status change goes into one batch with a localized change comment, and nothing
            // is persisted until Execute runs.
            IBatchSave batchSave = _assetSaver.SaveBatch(SaveReason.SaveAsset, _loc.Resolve("ChangeComment'MoveTo'Team"));
            AssetList statuses = GetStatusesForTeamAndScope(team, scope);
            
            foreach (Asset status in statuses)
            {
                //Wipe out the info in the status that conflicts, save, and move on.
                //Since we know that there is only one Team on a status now, that must be our target.
                status.SetAttributeValue("Team", team);
                // Every SelectedInSchemes value is removed, so the status is no longer tied to any
                // scheme, only to the team.
                status.RemoveAttributeValues("SelectedInSchemes", status.GetAttributeValues("SelectedInSchemes"));
                batchSave.SaveAsset(status);
            }

            // Execute runs once, after all statuses are queued.
            batchSave.Execute();
        }
        
        #endregion
    }
}
