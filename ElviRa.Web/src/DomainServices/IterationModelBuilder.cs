/*
 * Provides the iteration-specific pieces for the shared ModelBuilder base: the edit quick action,
 * the relation summary, the tab bar and the move-to-iteration popup. MoveToIteration first looks
 * for one workitem in the selected list that can still be moved. It then asks for the timebox
 * values valid for that workitem and puts a None choice at the head of the list. When no workitem
 * qualifies, it marks the action unavailable instead of offering choices.
 */
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Localization;
using ElviRa.Web.Visibility;
using IterationSummaryViewModel = ElviRa.Web.Models.Details.IterationSummaryViewModel;

namespace ElviRa.Web.DomainServices
{
	public class IterationModelBuilder : ModelBuilder<IterationHoverViewModel, IterationSummaryViewModel>
	{
		private readonly IterationSummaryRelationshipBuilder _iterationSummaryRelationshipBuilder;
		private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
		private readonly IMappingBuilder _query;
		/// <summary>
		/// Workitems in any of these states are filtered out by WhereNot below; currently only Dead
		/// is listed.
		/// </summary>
		private static readonly AssetState[] NonMovableThroughIterationStates = new[] {AssetState.Dead};

		public IterationModelBuilder(IterationSummaryRelationshipBuilder iterationSummaryRelationshipBuilder,
			TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService,
			IMemberService memberService, IMappingBuilder query, ILinkService linkService) 
            : base(database, streamService, memberService, linkService)
		{
			_tabBarViewModelBuilder = tabBarViewModelBuilder;
			_query = query;
			_iterationSummaryRelationshipBuilder = iterationSummaryRelationshipBuilder;
		}

		/// <summary>
		/// The base read-only action takes precedence; the edit popup link is built only when that
		/// call returns null.
		/// </summary>
		public override QuickAction QuickAction(string oidToken)
		{
			var quickAction = QuickActionIfReadOnly(oidToken);
			if (quickAction == null)
			{
				quickAction = new QuickAction
				{
					Href = "popup:Widgets/Details/QuickEditTimebox?oid=" + oidToken,
					TextKey = "Link'Edit"
				};
			}

			return quickAction;
		}

		public override object Relations(string oidToken)
		{
			return _iterationSummaryRelationshipBuilder.Create(oidToken);
		}

		public override TabBarViewModel TabBar(string oidToken, string selected)
		{
			// WithLinks is applied before Build, so the iteration tab bar gets the links step, as
			// the project tab bar does.
			return _tabBarViewModelBuilder.WithLinks().Build("iteration", oidToken, selected);
		}

        public MoveToAssetViewModel MoveToIteration(OidCollection assetListContext)
        {
            var viewModel = new MoveToAssetViewModel
            {
                AssetListContextToken = assetListContext.Token,
                PickerAttributeDefinition = Helper.ToAttributeDefinition("PrimaryWorkitem.Timebox"),
                Instructions = V1LocalizableString.Create("Text'MoveToIteration"),
                ItemsProfilePath = "//Widgets/Popups/MoveToIteration/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/MoveToIteration/NonEffectedItems"
            };

            // Keeps only items from the selected list that are writable and not Dead, and takes
            // the first as the representative whose valid timebox values fill the picker.
            var workitem = _query.For<WorkitemToMoveToIteration>()
                                 .Where(i => i.Oid, assetListContext)
                                 .Where(i => i.IsReadOnly, false)
                                 .WhereNot(i => i.AssetState, NonMovableThroughIterationStates)
                                 .Retrieve().FirstOrDefault();

            // A null result means no selected item can be moved, so the popup shows the action as
            // unavailable and PickerChoices stays unset.
            if (workitem == null)
            {
                viewModel.IsActionUnavailable = true;
            }
            else
            {
                // Timebox names come from database strings, and closed timeboxes are dropped
                // before retrieval.
                var choices = _query.ValidValuesFor<MoveToIterationTarget, WorkitemToMoveToIteration>("PrimaryWorkitem.Timebox", workitem,
                                    oid => new MoveToIterationTarget { OidToken = oid.Token })
                                    .Map<string>("Name", (item, name) => item.Name = V1LocalizableString.CreateFromDatabaseString(name))
                                    .WhereNotClosed().Retrieve();
                // None is always placed ahead of the open timeboxes in the picker.
                viewModel.PickerChoices = new[] { MoveToIterationTarget.None }.Concat(choices);
            }

            return viewModel;
        }
    }
}
