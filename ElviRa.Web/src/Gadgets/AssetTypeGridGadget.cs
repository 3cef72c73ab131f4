/*
 * Grid gadget that lists asset types with their attribute definitions so custom fields can be
 * reordered. Asset types outside the licence are removed after the query. Top-level rows are
 * sorted by localized name, and child rows follow the stored field order for their parent.
 * Qualifying child rows are marked draggable, and the table carries the custom-field drag target
 * and drop handlers for the client grid script. InternalConfigure hands the save route URL to the
 * client through Parameters. Rows whose attribute definition belongs to a different asset type
 * than their parent are flagged as dummies and get no actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Gadgets
{
	internal class AssetTypeGridGadget : GridGadget
	{
		private readonly IUrlHelper _urlHelper;
		private readonly IFieldOrderService _fieldOrderService;
		private readonly IColumnNameService _columnNameService;
		
		public AssetTypeGridGadget(IUrlHelper urlHelper, IFieldOrderService fieldOrderService, IColumnNameService columnNameService) {
			_urlHelper = urlHelper;
			_fieldOrderService = fieldOrderService;
			_columnNameService = columnNameService;
		}

		/// <summary>
		/// Filtering runs after the query, so unlicensed asset types are fetched and then dropped.
		/// Each asset's Name is checked against the AssetType licence dimension.
		/// </summary>
		protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList) {
			return assetList.Where(IsAssetLicensed);
		}

		private static bool IsAssetLicensed(Asset asset) {
			var assetTypeName = (string)asset.GetAttributeValue("Name");
			var query = new LicenseQuery(LicenseDimension.AssetType, assetTypeName);
			return LicensingSettings.IsLicensed(query);
		}

		/// <summary>
		/// At level 0, or with no parent, rows are ordered by their localized column name. Deeper
		/// levels use the stored custom order for the parent's Name, matched on each child's Name.
		/// </summary>
		protected override IEnumerable<Asset> CustomSort(Asset parent, IEnumerable<Asset> list, int level){
			if(level == 0 || parent == null) {
				return list.OrderAlphabeticallyBy(asset => Global.Loc.Resolve(_columnNameService.GetName(asset)));
			}

			var parentName = (string) parent.GetAttributeValue("Name");
			return _fieldOrderService.Sort(parentName, list, asset => (string) asset.GetAttributeValue("Name"));
		}

		/// <summary>
		/// Ranked ascending by the AssetType type's default order attribute. A new term is built on
		/// each read.
		/// </summary>
		public override OrderBase.OrderTerm RankOrder {
			get { return new OrderBase.OrderTerm(Global.MetaModel.GetAssetType("AssetType").DefaultOrderByAttribute, Order.Ascending); }
		}

		/// <summary>
		/// A row gets drag markup only when it is not itself an AssetType, has a non-null Oid, the
		/// request is neither add-row nor edit-toggle, and its type is related to a draggable type.
		/// Read-only rows that pass these checks get no drag source, and closed ones carry the
		/// _v1_closed marker. Every other row is classed not-draggable.
		/// </summary>
		protected override void WireDragBehavior(Asset parent, Asset asset, GridRow row, bool assetIsClosed) {
			var assetType = Global.MetaModel.GetAssetType("AssetType");
			if(asset.AssetType != assetType && !asset.Oid.IsNull && !GridGadgetRequest.AddRowOnly && !GridGadgetRequest.ToggleEdit && DragableTypes.IncludesAncestorOrDescendantOf(asset.AssetType)) {
				if(!asset.IsReadOnly()) {
					row.AddClass("draggable");
					row.Attributes.Add("dragsource", "JALVERIA.Gadgets.Grid.DragSource(this)");
				}
				if(assetIsClosed) {
					row.Attributes.Add("_v1_closed", "true");
				}
			}
			else {
				row.AddClass("not-draggable");
			}
		}

		/// <summary>
		/// Always true, so the base class treats every list as possibly holding draggable rows.
		/// </summary>
		protected override bool HasDraggableRow(IEnumerable<Asset> assets) {
			return true;
		}

		protected override V1Div CreateGadgetWrapper(GridTable table, bool hasResults, Gadget filter, Paging paging) {
			SetParameters();
			// Drag start, row click and the custom-field drag-mark and drop handlers go on the
			// table itself, not on individual rows.
			table.Attributes.Add("onmousedown", "JALVERIA.Html.Drag.Start(event, this)");
			table.Attributes.Add("onclick", "JALVERIA.Gadgets.Grid._RowClick(event)");
			table.Attributes.Add("dragsourceimgsrc", "null");
			table.Attributes.Add("ondragmarktarget", "JALVERIA.Gadgets.Grid.DragMarkTargetCustomFields(marking, drag)");
			table.Attributes.Add("ondragdrop", "JALVERIA.Gadgets.Grid.DragDropCustomFields(this, drag)");

			if(RankOrder != null) {
				table.Attributes.Add("_v1_rankorder", RankOrder.Direction.ToString());
			}

			var anchor = new V1Link()
			{
				Name = ID
			};

			var gadgetBox = new V1Div("gadgetbox") { anchor };
			AddTitleBar(gadgetBox);
			gadgetBox.AddControl(CreateContent(table, filter, hasResults, paging));

			// The gadgetbox holds the anchor, title bar and content. It sits inside a div classed
			// by GadgetType.
			var wrapper = new V1Div(GadgetType) { gadgetBox };

			if(!hasResults) {
				wrapper.AddClass("noresults");
			}

			AddStandardAttributes(wrapper);

			// The data attribute points the client script at the table's ID.
			wrapper.Attributes.Add("data", table.ID);

			ScriptSite.Uses("JALVERIA.Html.Drag");
			ScriptSite.Uses("JALVERIA.Html.Checkbox");
			ScriptSite.Uses("JALVERIA.Gadgets.Grid");
			ScriptSite.Uses("JALVERIA.Gadgets.Grid.MultiSelect");

			RegisterOnTopics(Settings.OnTopics);
			RegisterSync(SyncChannelToListenTo);
			AnnounceSync(SyncChannelToAnnounceTo);

			ScriptSite.RegisterScript("JALVERIA.Gadgets.Grid.Initialize(#)", ID);

			// When the gadget should select the context asset and no selection was passed in, the
			// context asset's token is preselected under the _v1_asset key.
			if(SelectAssetContext && Parameters["SelectedRow"] == null) {
				IDictionary selectedRow = new ListDictionary();
				selectedRow["selectedKey"] = "_v1_asset";
				selectedRow["selected"] = AssetContext.Token;
				Parameters["SelectedRow"] = selectedRow;
			}

			return wrapper;
		}

		protected override void AddRowAttributes(GridRow row, Asset parent, Asset asset) {
			// Each row asset must have an attribute whose definition is the name attribute,
			// otherwise First throws.
			var name = asset.Attributes.First(a => a.Definition.IsName);
			row.Attributes.Add("_v1_name", name.Value.ToString());

			if(IsDummyRow(parent, asset)) {
				row.AddClass("dummy");
			}
		}

		protected override void AddActions(Asset assetType, Asset attributeDefinition, V1ControlRenderer cell) {
			if(IsDummyRow(assetType, attributeDefinition)) {
				return;
			}

			base.AddActions(assetType, attributeDefinition, cell);
		}

		/// <summary>
		/// Callers pass the parent row and the row asset. A row is a dummy when its Asset.Name
		/// differs from the parent's Name, and missing values compare as empty strings. With no
		/// parent, nothing is a dummy. Example: parent Name "Story" and row Asset.Name "Defect"
		/// gives a dummy.
		/// </summary>
		private bool IsDummyRow(Asset assetType, Asset attributeDefinition) {
			if(assetType == null) {
				return false;
			}
			var attributeDefinitionAssetType = attributeDefinition.GetAttributeValueOrDefault(
				"Asset.Name", string.Empty);
			var assetTypeName = assetType.GetAttributeValueOrDefault("Name", string.Empty);
			return attributeDefinitionAssetType != assetTypeName;
		}

		protected override void InternalConfigure() {
			// The save URL is placed in Parameters before base configuration runs, so it is
			// already present while the base configures.
			Parameters["saveUri"] = _urlHelper.HttpRouteUrl("CustomFieldOrder", new { controller = "CustomFieldOrder", action = "SaveCustomFieldOrder"});
			base.InternalConfigure();
		}
	}
}
