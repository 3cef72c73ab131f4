/*
 * Provides the project-specific pieces for the shared ModelBuilder base, along with several popup
 * models whose picker targets a project. Each move or assign method picks the attribute definition
 * for the relation being set and gets its choices from ProjectTargets. It pairs those choices with
 * an instruction key and profile paths, passing the token through as the list context.
 * GetProjectList reshapes the choices from ProjectTargets into a plain selector list.
 * ProjectTargets returns project values that are valid regardless of any particular asset, named
 * from database strings and indented by tree depth, with closed projects removed.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;
using ProjectSummaryViewModel = ElviRa.Web.Models.Details.ProjectSummaryViewModel;

namespace ElviRa.Web.DomainServices
{
    public class ProjectModelBuilder : ModelBuilder<ProjectHoverViewModel, ProjectSummaryViewModel>
    {
        private readonly ProjectSummaryRelationshipBuilder _projectSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IMappingBuilder _query;

        public ProjectModelBuilder(ProjectSummaryRelationshipBuilder projectSummaryRelationshipBuilder, 
            TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, 
            IMemberService memberService, IMappingBuilder query, ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _query = query;
            _projectSummaryRelationshipBuilder = projectSummaryRelationshipBuilder;
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // The base read-only action wins; the quick-edit scope popup is offered only when that
            // call returns null.
            var quickAction = QuickActionIfReadOnly(oidToken);
            if (quickAction == null)
            {
                quickAction = new QuickAction
				{
					Href = "popup:Widgets/Details/QuickEditScope?oid=" + oidToken,
					TextKey = "Link'Edit"
				};
            }

            return quickAction;
        }

        public override object Relations(string oidToken)
        {
            return _projectSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // WithLinks is applied before Build, as in the iteration builder.
            return _tabBarViewModelBuilder.WithLinks().Build("project", oidToken, selected);
        }

        /// <summary>
        /// Choices are the valid values of RegressionTest.Scope; the token is passed through
        /// unchanged as AssetListContextToken.
        /// </summary>
        public MoveToAssetViewModel MoveRegressionTestToProject(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("RegressionTest.Scope");
            var choices = ProjectTargets(attributeDefinition);

            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = attributeDefinition,
                PickerChoices = choices,
                Instructions = V1LocalizableString.Create("Text'MoveRegressionTestsToProject"),
                ItemsProfilePath = "//Widgets/Popups/MoveRegressionTestToProject/Items"
            };
        }

        /// <summary>
        /// Issue.Scope supplies both the picker's attribute definition and its choices.
        /// </summary>
        public MoveToAssetViewModel MoveIssueToProject(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("Issue.Scope");
            var choices = ProjectTargets(attributeDefinition);

            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = attributeDefinition,
                PickerChoices = choices,
                Instructions = V1LocalizableString.Create("Text'IssueMoveToProject"),
                ItemsProfilePath = "//Widgets/Popups/IssueMoveToProject/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/IssueMoveToProject/NonEffectedItems"
            };
        }

        /// <summary>
        /// The choices come from Workitem.Scope, so one popup serves every workitem type that uses
        /// this relation.
        /// </summary>
        public MoveToAssetViewModel MoveWorkitemToProject(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("Workitem.Scope");
            var choices = ProjectTargets(attributeDefinition);

            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = attributeDefinition,
                PickerChoices = choices,
                Instructions = V1LocalizableString.Create("Text'MoveToProject"),
                ItemsProfilePath = "//Widgets/Popups/MoveToProject/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/MoveToProject/NonEffectedItems"
            };
        }

        /// <summary>
        /// Same shape as the other move methods, using Request.Scope and the request-specific popup
        /// paths.
        /// </summary>
        public MoveToAssetViewModel MoveRequestToProject(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("Request.Scope");
            var choices = ProjectTargets(attributeDefinition);

            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = attributeDefinition,
                PickerChoices = choices,
                Instructions = V1LocalizableString.Create("Text'RequestMoveToProject"),
                ItemsProfilePath = "//Widgets/Popups/RequestMoveToProject/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/RequestMoveToProject/NonEffectedItems"
            };
        }

        /// <summary>
        /// Uses the multi-valued Member.Scopes relation. It also sets ActionName and
        /// LinkActionResolveKey, so the popup presents an assignment rather than a move.
        /// </summary>
        public MoveToAssetViewModel AssignMemberToProject(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("Member.Scopes");
            var choices = ProjectTargets(attributeDefinition);

            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = attributeDefinition,
                PickerChoices = choices,
                Instructions = V1LocalizableString.Create("Text'AssignToSingleProject"),
                ItemsProfilePath = "//Gadgets/Admin/Members/ProjectAssignment/AssignMemberToProject/Items",
                NonEffectedItemsProfilePath = "//Gadgets/Admin/Members/ProjectAssignment/AssignMemberToProject/NonEffectedItems",
                ActionName = "assignToMe",
                LinkActionResolveKey = "Link'Assign"
            };
        }

        /// <summary>
        /// Choices come from Budget.Scope. Each target is flattened to its name as a string, its
        /// oid token and its indent, so the selector keeps the tree order and nesting depth from
        /// ProjectTargets.
        /// </summary>
        public ProjectSelectorViewModel GetProjectList(string token)
        {
            var attributeDefinition = Helper.ToAttributeDefinition("Budget.Scope");
            var choices = ProjectTargets(attributeDefinition);

            return new ProjectSelectorViewModel
                {
                    ProjectChoices = choices.Select(project => new ProjectViewModel
                        {
                            Name = project.Name.ToString(),
                            OidToken = project.OidToken,
                            Indent = project.Indent
                        })
                };
        }

        /// <summary>
        /// Shared by every popup in this class, so all of them list projects in the same order with
        /// the same filtering.
        /// </summary>
        IEnumerable<MoveToProjectTarget> ProjectTargets(IAttributeDefinition relationAttributeDefinition)
        {
            // Passes Oid.Null's token as the asset, so the valid values are not tied to any single
            // asset, whereas MoveToIteration passes a real workitem. TreeBy orders the results by
            // the Parent relation and writes each item's depth into Indent, so a project nested
            // under another gets a larger Indent than its parent. WhereNotClosed then drops closed
            // projects.
            var targets = _query.ValidValuesFor<MoveToProjectTarget>(relationAttributeDefinition.Token, Oid.Null.Token,
                    oid => new MoveToProjectTarget { OidToken = oid.Token })
                    .Map<string>("Name", (item, name) => item.Name = V1LocalizableString.CreateFromDatabaseString(name))
                    .TreeBy("Parent", false, (item, parent, depth) => item.Indent = depth)
                    .WhereNotClosed().Retrieve();

            return targets;
        }
    }
}
