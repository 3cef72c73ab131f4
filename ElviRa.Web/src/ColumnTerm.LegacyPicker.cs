/*
 * Renders a drop-down for editing one relation attribute of the row's asset; each subclass picks
 * the attribute through its definition token. The base constructor looks up that definition and
 * uses its display name as the title. For each cell, the related asset type is queried along a
 * hierarchy attribute, sorted by its default order and filtered by the definition's valid values
 * for the asset. The results are then listed with an indent for their depth. Required definitions
 * get a blank first item and a required-field validator. Optional ones get a localized "None" item
 * holding NullValue, plus a registered script that is passed NullValue.
 */
namespace ElviRa.Web {
	using System;
	using System.Web.UI.WebControls;
	using ElviRa.Web.Controls;
	using ElviRa.Web.DomValidators;
	using ElviRa.Web.Util;

	public abstract class LegacyPickerBase : CustomColumnTerm {
		protected readonly IAttributeDefinition PickerDefinition;
    protected abstract String PickerDefinitionToken { get; }

		protected LegacyPickerBase(ElviRa.Profile.IProfile config) : base(config) {
			// PickerDefinitionToken is a virtual member read inside the base constructor, so an
			// override must not depend on its own class's constructor having run; every override
			// here returns a constant.
			this.PickerDefinition = Meta.GetAttributeDefinition(this.PickerDefinitionToken);
			Title = this.PickerDefinition.DisplayName;
		}

		/// <summary>
		/// The hierarchy attribute is passed to the query whose results Recurse walks, and so it
		/// drives the depth indentation; EpicSuperPicker overrides it.
		/// </summary>
		protected virtual IAttributeDefinition DefaultHierarchyAttribute {
			get {
				return this.PickerDefinition.RelatedAssetType.DefaultHierarchyAttribute;
			}
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			V1ControlRenderer control = CreateDropDown(args.Asset, args.UpdaterSite, args.ScriptSite);
			// Optional definitions return the bare drop-down. Required ones wrap it with a span
			// showing an asterisk and a validator bound to the drop-down's ID.
			if(!PickerDefinition.IsRequired) {
				return control;
			}
			return new V1Container {control, CreateValidator(control.ID, args.ScriptSite)};
		}

		private V1Span CreateValidator(String idToValidate, IScriptSite scriptSite) {
			return new V1Span("error") {
				"&nbsp;*&nbsp;",
				new RequiredDomValidator(scriptSite) {
					ControlToValidate = idToValidate,
					ErrorMessage = Global.Loc.Resolve("Validation'Required'" + PickerDefinition.DisplayName)
				}
			};
		}

    private V1ControlRenderer CreateDropDown(Asset contextAsset, IUpdaterSite updaterSite, IScriptSite scriptSite) {
      var editControl = new V1DropDownList("select") {TabIndex = 50};
      editControl.Attributes.Add("_v1_dt", "Relation");
      FillValidValues(editControl, contextAsset);
      updaterSite.RegisterUpdater(editControl.ID, PickerDefinition.Token);
      // When optional, we need to be able to set the value back to NULL.
      if(!PickerDefinition.IsRequired) {
        scriptSite.RegisterScript("V1.Widgets.Updater_SetValueFromControl(#,#)", new object[] {editControl.ID, NullValue});
      }
      return editControl;
    }

		/// <summary>
		/// The Oid.Null token is both the value of the "None" item and the value passed to the
		/// registered script for optional pickers.
		/// </summary>
		protected virtual String NullValue {
			get { return Oid.Null.Token; }
		}

		private void FillValidValues(V1DropDownList list, Asset contextAsset) {
			list.AddItem(BuildEmptyItem());
			// Recurse hands each result with its depth to BuildValidValueItem, after the empty
			// item has been added first.
			RetrieveValidValues(contextAsset).Recurse((asset, parent, depth) => list.AddItem(BuildValidValueItem(asset, depth)));
		}

		private ListItem BuildEmptyItem() {
			return PickerDefinition.IsRequired ? new ListItem() : new ListItem(Global.Loc.Resolve("RowName'None"), NullValue);
		}

		private ListItem BuildValidValueItem(Asset asset, Int32 depth) {
			// depth << 1 doubles the depth, so a depth-2 item is prefixed with four non-breaking
			// spaces (U+00A0), and a depth-0 item with none.
			String indent = "".PadRight(depth << 1, '\u00A0');
			String name = asset.GetAttributeValue(asset.AssetType.NameAttribute).ToString();
			return new ListItem(indent + name, asset.Oid.Token);
		}

		private AssetList RetrieveValidValues(Asset contextAsset) {
			IAssetType basisType = PickerDefinition.RelatedAssetType;
			// The query is built on the related type with the hierarchy attribute. It selects only
			// the name and orders ascending by the type's default order attribute.
			var query = new Query2(basisType, DefaultHierarchyAttribute) {
				Selection = new AttributeSelection {basisType.NameAttribute},
				OrderBy = new OrderBy(basisType.DefaultOrderByAttribute, Order.Ascending)
			};
			// A null or empty filter leaves the query unfiltered.
			String validValuesFilter = ValidValuesHelper.GetValidValuesFilter(contextAsset, this.PickerDefinition);
			if(!String.IsNullOrEmpty(validValuesFilter)) {
				query.Filter.FromToken(validValuesFilter, Global.MetaModel);
			}
			QueryResult result = Global.ServicesFrontEnd.Retrieve(query);
			return result.Assets;
		}
	}

	public class PrimaryWorkitemTimeboxPicker : LegacyPickerBase {
		public PrimaryWorkitemTimeboxPicker(ElviRa.Profile.IProfile config) : base(config) {	}
		protected override String PickerDefinitionToken { get { return "PrimaryWorkitem.Timebox"; } }
	}

	public class PrimaryWorkitemTeamPicker : LegacyPickerBase {
		public PrimaryWorkitemTeamPicker(ElviRa.Profile.IProfile config) : base(config) { }
		protected override String PickerDefinitionToken { get { return "PrimaryWorkitem.Team"; } }
	}

	public class WorkitemTeamPicker : LegacyPickerBase {
		public WorkitemTeamPicker(ElviRa.Profile.IProfile config) : base(config) {}
		protected override String PickerDefinitionToken { get { return "Workitem.Team"; } }
	}

	public class PrimaryWorkitemParentPicker : LegacyPickerBase {
		public PrimaryWorkitemParentPicker(ElviRa.Profile.IProfile config) : base(config) { }
		protected override String PickerDefinitionToken { get { return "PrimaryWorkitem.Parent"; } }
	}

	public class EpicSuperPicker : LegacyPickerBase {
		public EpicSuperPicker(ElviRa.Profile.IProfile config) : base(config) { }
		protected override String PickerDefinitionToken { get { return "Workitem.Super"; } }
		/// <summary>
		/// Walks epic supers along the Epic-specific Workitem.Super hierarchy instead of the
		/// related type's default hierarchy attribute.
		/// </summary>
		protected override IAttributeDefinition DefaultHierarchyAttribute { get { return "Workitem.Super:Epic".ToAttributeDefinition(); } }
	}

	public class RequestScopePicker: LegacyPickerBase {
		public RequestScopePicker(ElviRa.Profile.IProfile config): base(config) { }
		protected override String PickerDefinitionToken { get { return "Request.Scope"; } }
	}
}
