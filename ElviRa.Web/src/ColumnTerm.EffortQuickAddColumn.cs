/*
 * Renders grid cells where a user enters a new Actual (effort value, date and member) against the
 * row's asset. The base class reads the target type and a visibility predicate from the profile.
 * It also adds to the column's Selection the attributes that the predicate, the inactive flag and
 * the security scope need. GetCellContents shows an empty container unless the asset has an Oid,
 * the user holds the Actual privileges and scope rights, the predicate passes and the asset is not
 * closed. Subclasses then build the inputs: one span with a member drop-down, one span with a
 * hidden date, or one grid row per owner. Each input is registered with the updater site under an
 * Actual attribute token, and each wrapper is tagged with a new-item key and the Actual type
 * token.
 */
namespace ElviRa.Web {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.UI.WebControls;
	using ElviRa.Web.Controls;
	using ElviRa.Web.Predicates;
	using ElviRa.Web.Util;

	public abstract class EffortQuickAddColumnBase : CustomColumnTerm {
		protected readonly String Key;
		private readonly String VisiblePredicate;
		protected readonly IAssetType ActualType;
		protected readonly IAssetType AssetType;
		protected readonly IAttributeDefinition ActualValue;
		protected readonly IAttributeDefinition ActualDate;
		protected readonly IAttributeDefinition ActualMember;

		protected EffortQuickAddColumnBase(ElviRa.Profile.IProfile config) : base(config, "TargetType") {
			// Key is "_new_" followed by the profile name after the helper reduces it to ASCII
			// letters and digits. MarkNewControl stamps it on each wrapper, and the multi-owner
			// subclass appends the row index.
			this.Key = "_new_" + Helper.CleanStringToAsciiAlphNum(config.Name);
			this.VisiblePredicate = config["VisiblePredicate"].Value;
			this.ActualType = Meta.GetAssetType("Actual");
			this.AssetType = Meta.GetAssetType(config["TargetType"].Value);
			this.ActualValue = ActualType.GetAttributeDefinition("Value");
			this.ActualDate = ActualType.GetAttributeDefinition("Date");
			this.ActualMember = ActualType.GetAttributeDefinition("Member");
			// Merging the predicate's needed attributes into Selection puts them on each row
			// asset, so IsVisible can evaluate the predicate per row.
			Selection = AttributeSelection.Merge(Selection, Predicate.CreatePredicate(VisiblePredicate).NeededAttributes);
			IAttributeDefinition inactive;
			// The target type's inactive attribute, if it has one, and its security scope relation
			// are also added to Selection so they are present on the row assets.
			if(Helper.GetInactiveAttributeDefinition(AssetType, out inactive)) {
				Selection.Add(inactive);
			}
			if(AssetType.SecurityScopeRelation != null) {
				Selection.Add(AssetType.SecurityScopeRelation);
			}
		}

		public override Boolean IsEditable {
			get { return true; }
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			// The checks short-circuit in order. A null Oid, missing privileges or rights, a false
			// predicate or a closed asset gives an empty container, and only otherwise is the cell
			// reported as editable through OnRenderedEditableCell.
			if(!CanAddActual(args.Asset) || !IsVisible(args) || Helper.IsAssetClosed(args.Asset)) {
				return new V1Container();
			}
			OnRenderedEditableCell(args);
			return BuildCellContents(args);
		}

		protected abstract V1ControlRenderer BuildCellContents(CellArguments args);

		private Boolean IsVisible(CellArguments args) {
			return Predicate.EvaluateToken(VisiblePredicate, CreatePredicateArguments(args));
		}

		private Boolean CanAddActual(Asset context) {
			// A null Oid rejects the asset before any privilege or rights lookup runs.
			return !context.Oid.IsNull && HasPrivilegesToAddActual() && HasRightsToAddActual(context);
		}

		private Boolean HasPrivilegesToAddActual() {
			NamedBitCollection privileges = ActualType.UpdatePrivileges;
			// A missing or empty privilege set imposes no requirement; otherwise the current user
			// must hold every bit in it.
			return privileges == null || privileges.Count == 0 || Global.Services.CurrentPrivileges.HasAll(privileges);
		}

		/// <summary>
		/// Rights pass when the Actual type requires none or when the asset has no security scope.
		/// Otherwise the user's effective rights on that scope must include all the required
		/// rights.
		/// </summary>
		private Boolean HasRightsToAddActual(Asset context) {
			NamedBitCollection rights = ActualType.ActualUpdateRights;
			if(rights == null || rights.Count == 0) return true;
			Oid scope = GetSecurityScopeFromAsset(context);
			if(scope.IsNull) return true;
			var userRights = Global.Services.GetEffectiveRights(scope);
			return userRights.HasAll(rights);
		}

		private static Oid GetSecurityScopeFromAsset(Asset asset) {
			IAttributeDefinition scopeDef = asset.AssetType.SecurityScopeRelation;
			// An asset whose type has no security scope relation yields Oid.Null, which
			// HasRightsToAddActual treats as unrestricted.
			return scopeDef != null ? (Oid) asset.GetAttributeValue(scopeDef) : Oid.Null;
		}

		protected V1ControlRenderer CreateValueBox(Asset actual, IUpdaterSite updaterSite) {
			// The box starts with the formatted Value of the new Actual. Its _v1_hookto attribute
			// carries HookValueTo, which the multi-owner subclass widens from the date token to
			// the date and member tokens.
			var valueBox = new V1TextBox("text number") {
				Value = new AssetFormatter().FormatString(actual, ActualValue),
				TabIndex = 50
			};
			valueBox.Attributes.Add("_v1_dt", "Numeric");
			valueBox.Attributes.Add("_v1_hookto", HookValueTo);
			valueBox.Attributes.Add("_v1_default_date", "today");
			updaterSite.RegisterUpdater(valueBox.ID, ActualValue.Token);
			return valueBox;
		}

		protected virtual String HookValueTo {
			get { return ActualDate.Token; }
		}

		protected V1ControlRenderer CreateDateBox(IUpdaterSite updaterSite, String valueId, Boolean hidden = false) {
			// Passing hidden swaps the date picker for a hidden text box. Either way the box lists
			// the value box ID in _v1_required_elements and is registered under the Actual Date
			// token.
			var dateBox = hidden ? new V1TextBox("hidden") : new DatePicker { TabIndex = 50 };
			dateBox.Attributes.Add("_v1_required_elements", valueId);
			dateBox.Attributes["_v1_dt"] = "Date";

			updaterSite.RegisterUpdater(dateBox.ID, ActualDate.Token);
			return dateBox;
		}

		/// <summary>
		/// Tags a wrapper (span or grid row) with the per-cell key and the Actual type token, and
		/// sets dragsource to false on it.
		/// </summary>
		protected void MarkNewControl(V1ControlRenderer container, String key) {
			container.Attributes.Add("_v1_updater_new_key", key);
			container.Attributes.Add("_v1_updater_new_type", ActualType.Token);
			container.Attributes.Add("dragsource", "false");
		}
	}

	public class EffortQuickAddColumn : EffortQuickAddColumnBase {
		public EffortQuickAddColumn(ElviRa.Profile.IProfile config) : base(config) {
			Title = "Title'ActualEntryDate";
		}

		protected override V1ControlRenderer BuildCellContents(CellArguments args) {
			// A fresh Actual is created in the context of the row asset's Oid. It supplies the
			// initial Value text and is the asset the member valid-values filter is computed for.
			Asset actual = Global.Services.GetNewAsset(ActualType, args.Asset.Oid);
			V1ControlRenderer value = CreateValueBox(actual, args.UpdaterSite);
			V1ControlRenderer date = CreateDateBox(args.UpdaterSite, value.ID);
			V1ControlRenderer member = CreateMemberDropDown(actual, args.UpdaterSite, value.ID);
			var cell = new V1Span {value, date, member};
			MarkNewControl(cell, Key);
			return cell;
		}

		private V1ControlRenderer CreateMemberDropDown(Asset actual, IUpdaterSite updaterSite, String valueId) {
			var memberDropDown = new V1DropDownList("select") {TabIndex = 50};
			memberDropDown.Attributes.Add("_v1_dt", "Relation");
			memberDropDown.Attributes.Add("_v1_required_elements", valueId);
			FillValidValues(memberDropDown, actual, ActualMember);
			updaterSite.RegisterUpdater(memberDropDown.ID, ActualMember.Token);
			return memberDropDown;
		}

		private void FillValidValues(V1DropDownList list, Asset actual, IAttributeDefinition memberDefinition) {
			// The leading blank item lets the list start with no member chosen. Each further item
			// shows the asset's name attribute and carries its Oid token as the value.
			list.AddItem(new ListItem());
			foreach(Asset asset in RetrieveValidValues(actual, memberDefinition)) {
				list.AddItem(new ListItem(asset.GetAttributeValue(asset.AssetType.NameAttribute).ToString(), asset.Oid.Token));
			}
		}

		/// <summary>
		/// Queries the member attribute's related type, ordered ascending by its default order
		/// attribute and selecting only the name. The query is narrowed by the valid-values filter
		/// for the new Actual only when that filter is non-empty.
		/// </summary>
		private static AssetList RetrieveValidValues(Asset asset, IAttributeDefinition definition) {
			IAssetType basisType = definition.RelatedAssetType;
			var query = new Query2(basisType);
			query.OrderBy = query.OrderBy.MajorSort(basisType.DefaultOrderByAttribute, Order.Ascending);
			String validValuesFilter = ValidValuesHelper.GetValidValuesFilter(asset, definition);
			if(!String.IsNullOrEmpty(validValuesFilter)) {
				query.Filter.FromToken(validValuesFilter, Global.MetaModel);
			}
			query.Selection.Add(basisType.NameAttribute);
			QueryResult result = Global.ServicesFrontEnd.Retrieve(query);
			return result.Assets;
		}
	}

	public class SimpleEffortQuickAddColumn : EffortQuickAddColumnBase {
		public SimpleEffortQuickAddColumn(ElviRa.Profile.IProfile config) : base(config) {
			Title = "Title'ActualEntry";
		}

		protected override V1ControlRenderer BuildCellContents(CellArguments args) {
			Asset actual = Global.Services.GetNewAsset(ActualType, args.Asset.Oid);
			V1ControlRenderer value = CreateValueBox(actual, args.UpdaterSite);
			// Passing true hides the date box, so this variant shows only the value input.
			V1ControlRenderer date = CreateDateBox(args.UpdaterSite, value.ID, true);
			var cell = new V1Span {value, date};
			MarkNewControl(cell, Key);
			return cell;
		}
	}

	public class EffortMultiQuickAddColumn : EffortQuickAddColumnBase {
		private readonly IAttributeDefinition Owners;
		private readonly IAttributeDefinition OwnerLabel;

		public EffortMultiQuickAddColumn(ElviRa.Profile.IProfile config) : base(config) {
			Title = "Title'ActualEntryValue";
			// Owners and their nicknames are both added to Selection. CreateMemberLabel reads the
			// nickname at the same index as the owner being rendered.
			Owners = AssetType.GetAttributeDefinition("Owners");
			OwnerLabel = AssetType.GetAttributeDefinition("Owners.Nickname");
			Selection.Add(Owners);
			Selection.Add(OwnerLabel);
		}

		protected override V1ControlRenderer BuildCellContents(CellArguments args) {
			IList owners = args.Asset.GetAttribute(Owners).Values;
			// With no owners the cell shows a localized message instead of an empty table.
			if(owners.Count == 0) {
				return CreateEmptyMessage();
			}
			var table = new GridTable("MultiQuickAdd");
			// Builds one row per owner. For example, with two owners the rows get keys Key+"0" and
			// Key+"1", and each row holds a value box, a hidden date, the owner's nickname and a
			// hidden member token.
			for(Int32 i = 0; i < owners.Count; i++) {
				var owner = (Oid) owners[i];
				Asset actual = CreateNewActualForOwner(owner, args.Asset.Oid);
				V1ControlRenderer value = CreateValueBox(actual, args.UpdaterSite);
				V1ControlRenderer date = CreateDateBox(args.UpdaterSite, value.ID, true);
				V1ControlRenderer memberRenderer = CreateMemberLabel(args.Asset, i);
				V1ControlRenderer memberToken = CreateMemberHidden(owner, args.UpdaterSite);
				GridRow row = table.NewRowInDefaultBody();
				row.NewCell().AddControl(value, date);
				row.NewCell().AddControl(memberRenderer, memberToken);
				MarkNewControl(row, Key + i.ToString());
			}
			return table;
		}

		protected override String HookValueTo {
			// Joins the date and member tokens with a comma, so each row's value box names both
			// attributes.
			get { return ActualDate.Token + "," + ActualMember.Token; }
		}

		private V1ControlRenderer CreateEmptyMessage() {
			return new V1Container {Global.Loc.Resolve("Title'EmptyEffortColumn")};
		}

		private V1ControlRenderer CreateMemberHidden(Oid owner, IUpdaterSite updaterSite) {
			// The hidden box defaults to the owner's Oid token and is registered under the Member
			// token, so each row carries its owner without a picker.
			var member = new V1TextBox("hidden");
			member.Attributes.Add("_v1_default_hidden", owner.Token);
			member.Attributes.Add("_v1_dt", "Hidden");
			updaterSite.RegisterUpdater(member.ID, ActualMember.Token);
			return member;
		}

		private Asset CreateNewActualForOwner(Oid owner, Oid context) {
			Asset actual = Global.Services.GetNewAsset(ActualType, context);
			// Presets the new Actual's Member to this row's owner.
			actual.SetAttributeValue(ActualMember, owner);
			return actual;
		}

		private V1ControlRenderer CreateMemberLabel(Asset contextAsset, Int32 index) {
			// The nickname is HTML-encoded before it is placed in the span.
			return new V1Span("member-label") {HttpUtility.HtmlEncode(contextAsset.GetAttribute(OwnerLabel).Values[index].ToString())};
		}
	}
}
