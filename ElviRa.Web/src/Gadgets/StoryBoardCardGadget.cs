/*
 * Renders one story board card as HTML inside a div that carries the story's data attributes. The
 * story asset is fetched on first use through _storyAsset, unless SetAsset supplied it earlier.
 * That fetch builds a query that selects the pivot relation, default ordering, column age, cycle,
 * fixed card attributes and custom column attributes. TopLevelElement sets parameters, announces
 * the task board status sync, renders the card through a Razor view and then decorates the frame.
 * The column manager supplies renderers for the left, right, tab and header slots.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Util.ColumnSelection;
namespace ElviRa.Web.Gadgets {
	public class StoryBoardCardGadget : Gadget {
		private readonly IStoryBoardColorService _storyBoardColorService;
		private readonly IStoryBoardService _storyBoardService;
		private readonly IColumnManager _columnManager;
		private readonly IControlManager _controlManager;
		private readonly IDataRetriever _dataRetriever;
		private readonly ElviRa.Web.Config.FeatureToggles _features;

		private Asset _asset;
		/// <summary>
		/// The first read runs the query built from the "StoryOid" parameter and caches the result
		/// in _asset. Calling SetAsset beforehand skips the query.
		/// </summary>
		private Asset _storyAsset => _asset ?? (_asset = GetStoryAssetFromParameterStoryOid());

		public StoryBoardCardGadget(IStoryBoardColorService storyBoardColorService,
									IStoryBoardService storyBoardService,
									IColumnManager columnManager,
									IControlManager controlManager,
									IDataRetriever dataRetriever,
									ElviRa.Web.Config.FeatureToggles features) {
			_storyBoardColorService = storyBoardColorService;
			_storyBoardService = storyBoardService;
			_columnManager = columnManager;
			_controlManager = controlManager;
			_dataRetriever = dataRetriever;
			this._features = features;
		}

		/// <summary>
		/// Parses the StoryOid parameter and adds the color-by field and the needed selections to
		/// the query. It then takes the single asset from the result through GetOnlyAsset.
		/// </summary>
		private Asset GetStoryAssetFromParameterStoryOid() {
			Oid storyAssetOid = Helper.ToOid(Parameters["StoryOid"]);

			var storyQuery = new Query2(storyAssetOid);

			_storyBoardColorService.AddColorByFieldTo(storyQuery);

			SelectedNeededAttributes(storyQuery);
			var storyAsset = _dataRetriever.Retrieve(storyQuery).GetOnlyAsset();

			return storyAsset;
		}

		public void SetAsset(Asset asset) {
			_asset = asset;
		}

		protected IAttributeDefinition ColumnByAttributeDefinition => _storyBoardService.PivotRelation;

		private IAssetType ColumnByAssetType => ColumnByAttributeDefinition.AssetType;

		protected override ICompositeRenderable TopLevelElement {
			get {
				V1Div frame = new V1Div();

				AddStandardAttributes(frame);

				SetParameters();

				AnnounceSync("Taskboard/StatusChanged");

				// CreateCard runs before AddStuff. Both read _storyAsset, so the first of them
				// triggers the lazy fetch.
				var card = CreateCard();
				frame.AddControl(card);

				AddStuff(frame);

				return frame;
			}
		}

		private void AddStuff(V1Div div) {
			div.AddClass("story-card-container");
			div.Attributes.Add("_v1_asset", _storyAsset.Oid.Token);
			div.Attributes.Add("_v1_type", _storyAsset.AssetType.Token);
			// _v1_rank holds the story's value for its type's default order-by attribute,
			// converted to a string.
			div.Attributes.Add("_v1_rank", _storyAsset.GetAttributeValue(_storyAsset.AssetType.DefaultOrderByAttribute).ToString());

			if (Helper.IsReadOnly(_storyAsset))
				div.Attributes.Add("_v1_readonly", "true");

			div.Attributes.Add("data-scheme", _storyAsset.GetAttributeValue("Scope.Scheme").ToString());
			div.Attributes.Add("data-team", _storyAsset.GetAttributeValue("Team").ToString());
			// When Team.HasProcess is not available this falls back to false. The attribute is
			// therefore always "True" or "False", the forms bool.ToString produces.
			div.Attributes.Add("data-team-has-process", _storyAsset.GetAttributeValueOrDefault<bool>("Team.HasProcess", false).ToString());
			// Chrome requires attribute, if you turn it on for all, it's assumed true for anchors and then doesn't work at all
			div.Attributes.Add("draggable", "true");

			// A click calls the client-side card selector only while the multi-card select toggle
			// is on. It passes the event, the element and this gadget's ID.
			if (_features.IsMultiCardSelectEnabled) {
				div.Attributes.Add("onclick", $"V1Next.Gadgets.MultiCardSelect.SelectCard(event, this, '{ID}')");
			}
		}

		public Type CardGadgetType => typeof(StoryBoardCardGadget);

		/// <summary>
		/// Takes the CSS class and tooltip from the color service and builds a CardAsset with the
		/// board's thresholds, cycle range and four column renderers. It then renders card.cshtml
		/// with the view data from CreateCardViewData. The method is overridable.
		/// </summary>
		protected virtual string CreateCard() {
			var colorByInfo = _storyBoardColorService.ColorByInfoFor(_storyAsset);

			var cardAsset = new CardAsset(_storyAsset, ColumnByAttributeDefinition, _storyBoardService.Thresholds, _storyBoardService.CycleRange) {
														 	Color = colorByInfo.CssClass,
														 	ToolTip = colorByInfo.ToolTip,
														 	Left = GetColumnRenderer(_storyBoardService.GetLeftSideColumnName(), _storyAsset),
															Right = GetColumnRenderer(_storyBoardService.GetRightSideColumnName(), _storyAsset),
															Tab = GetColumnRenderer(_storyBoardService.GetTabColumnName(), _storyAsset),
															CardHeader = GetColumnRenderer(_storyBoardService.GetCardHeaderColumnName(), _storyAsset),
															IsCardAgingEnabled = _storyBoardService.IsCardAgingEnabled
														 };

			var cardViewData = CreateCardViewData(cardAsset);

			string cardHtml = Util.RazorUtility.GetRazorViewAsString(cardViewData, "~/Views/StoryBoard/card.cshtml");

			return cardHtml;
		}

		/// <summary>
		/// Selects the pivot relation, the default order attribute, Scope.Scheme, the column age
		/// and the cycle attributes. Next it selects each attribute in the fixed list and, for
		/// every concrete asset type, the attributes the control manager needs for that attribute.
		/// Last come the selections of the configured custom columns.
		/// </summary>
		private void SelectedNeededAttributes(IQuery2 storyQuery) {
			storyQuery.Select(ColumnByAttributeDefinition);
			storyQuery.Select(ColumnByAssetType.DefaultOrderByAttribute);
			storyQuery.Select(ColumnByAssetType.GetAttributeDefinition("Scope.Scheme"));

            storyQuery.Select(CardAsset.ColumnAgeAttributeDefinition(ColumnByAttributeDefinition));
            
            SelectCycleAge(storyQuery);

            // The names are resolved against ColumnByAssetType. They include a count of blocking
            // issues whose AssetState is not Closed.
            foreach (IAttributeDefinition selectableAttribute in new AttributeSelection("Name,Owners,Estimate,Number,BlockingIssues[AssetState!='Closed'].@Count,Status.Name,Team,Team.HasProcess",
			                                                                            ColumnByAssetType)) {
				storyQuery.Selection.Add(selectableAttribute);
				foreach (var conAssetType in ColumnByAssetType.ConcreteAssetTypes) {
					storyQuery.Selection.Add(_controlManager.GetNeededAttributes(conAssetType.GetAttributeDefinition(selectableAttribute.Name)));
				}
			}

			AddSelectionsForCustomColumns(storyQuery, _storyBoardService);
		}

		/// <summary>
		/// Adds the cycle age and in-cycle attributes, and fills the $CycleStart and $CycleEnd
		/// filter variables from the service's cycle range.
		/// </summary>
		private void SelectCycleAge(IQuery2 storyQuery)
        {
            storyQuery.Select(CardAsset.CycleAgeAttributeDefinition(ColumnByAttributeDefinition));
            storyQuery.Select(CardAsset.IsInCycleAttributeDefinition(ColumnByAttributeDefinition));

            ICycleRange cycleRange = _storyBoardService.CycleRange;

            storyQuery.FilterContext.Add("$CycleStart", cycleRange.Start);
            storyQuery.FilterContext.Add("$CycleEnd", cycleRange.End);
        }

		/// <summary>
		/// A blank or unknown column name gives an empty result. Otherwise the manager column is
		/// rendered against the asset with this gadget as context.
		/// </summary>
		protected UIColumnResult GetColumnRenderer(string columnName, Asset asset) {
			if (!columnName.HasValue()) {
				return UIColumnResult.Empty();
			}

			var column = _columnManager.GetColumn(columnName);

			if (column == null) {
				return UIColumnResult.Empty();
			}
				
			return  new UIColumnResult().FromManagerColumn(column)
						  				.WithAsset(asset)
						  				.OnGadget(this)
					  					.Render();
		}
		protected UIColumnResult GetEmptyRenderer() {
			return new UIColumnResult {Title = "", Renderable=new V1Container()};
		}

		/// <summary>
		/// Bundles the card asset with its blocking issues indicator, a small type icon and the
		/// title control in read-only mode. It also adds the board's gadget ID and name from
		/// Parameters.
		/// </summary>
		protected ViewDataDictionary CreateCardViewData(CardAsset cardAsset) {
			var cardViewData = new ViewDataDictionary();

			cardViewData.Add("cardAsset", cardAsset);
			cardViewData.Add("BlockingIssues", Locator.Resolve<IBlockingIssuesIndicator>().CreateFor(cardAsset));
			cardViewData.Add("Icon", IconBuilder.CreateControl(cardAsset.Type, IconBuilder.IconType.Small, cardAsset.Name));
			cardViewData.Add("Title", _controlManager.GetRenderableControl(cardAsset.Title, ControlInfo.RenderMode.ReadOnly, null, null));
			cardViewData.Add("boardGadgetId", BoardGadgetId);
			cardViewData.Add("boardName", BoardName);
			return cardViewData;
		}

		/// <summary>
		/// Checks the four custom column slots and skips any that are blank or unknown to the
		/// column manager. For each remaining slot, every term for the query's asset type adds its
		/// selection plus the attributes its controls need. The term may then change the query
		/// through ModifyQuery.
		/// </summary>
		protected void AddSelectionsForCustomColumns(IQuery2 query, ICustomColumnConfiguration customColumnConfiguration) {
			var customColumns = new[] { 
					customColumnConfiguration.GetLeftSideColumnName(), 
					customColumnConfiguration.GetRightSideColumnName(), 
					customColumnConfiguration.GetTabColumnName(), 
					customColumnConfiguration.GetCardHeaderColumnName()};

			foreach (var customColumnName in customColumns)
			{
				if (customColumnName.IsBlank()) continue;

				var managerColumn = _columnManager.GetColumn(customColumnName);

				if (managerColumn == null) continue;
				foreach (var term in managerColumn.GetAllTermsForAssetType(query.AssetType))
				{
					var neededAttributes = term.GetNeededAttributes(_controlManager);
					var selection = term.Selection;

					query.Selection.Add(selection.Concat(neededAttributes));
					term.ModifyQuery(query);
				}
			}
		}

		/// <summary>
		/// Both values are read straight from the gadget's Parameters.
		/// </summary>
		public string BoardGadgetId => Parameters["BoardGadgetId"].ToString();
		public string BoardName => Parameters["BoardName"].ToString();
	}
}
