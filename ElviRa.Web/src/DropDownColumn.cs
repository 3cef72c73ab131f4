/*
 * Renders a drop-down whose items come from the profile rather than from the data. The
 * comma-separated Items value names child profile nodes, and each node supplies a localized title,
 * a value and an optional visibility predicate. The configured attribute definition supplies the
 * updater token and is merged into Selection. When that definition is required, a required-field
 * validator is added.
 */
namespace ElviRa.Web {
	using System;
	using System.Web.UI.WebControls;
	using ElviRa.Meta;
	using ElviRa.Web.Controls;
	using ElviRa.Web.DomValidators;
	using ElviRa.Web.Predicates;

	public class DropDownColumn : CustomColumnTerm {

		private IAttributeDefinition _definition = null;
		private string[] _items = null;

		private string[] Items {
			get {
				if(_items == null) {
					// The list is split on first use and cached. Names keep any surrounding
					// spaces, since Split does not trim them.
					_items = Config["Items"].Value.Split(',');
				}
				return _items;
			}
		}

		public DropDownColumn(ElviRa.Profile.IProfile config) : base(config, "AssetTypeKey") {
			Title = Config["Title"].Value;
			string attribDefToken = Config["AttributeDefinition"].Value;
			_definition = Meta.GetAttributeDefinition(attribDefToken);

			Selection = AttributeSelection.Merge(Selection, new AttributeSelection(attribDefToken, Meta));
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			V1Span span = new V1Span();
			V1DropDownList dropdown = new V1DropDownList("select");
			// The ID is assigned before the validator is built because the validator binds to it
			// through ControlToValidate.
			dropdown.ID = ElviRa.Web.BasePage.GetGloballyUniqueName();
			dropdown.Attributes.Add("_v1_updater", _definition.Token);
			span.AddControl(dropdown);

			if(_definition.IsRequired) {
				RequiredDomValidator validator = new RequiredDomValidator(args.ScriptSite) {
					ErrorMessage = Global.Loc.Resolve("Validation'Required'" + _definition.DisplayName),
					ControlToValidate = dropdown.ID
				};
				V1Span errSpan = new V1Span("error") { "&nbsp;*&nbsp;", validator };
				errSpan.Attributes.Add("error", Config.Name);
				span.AddControl(errSpan);
			}

			dropdown.AddItem(new ListItem("", ""));
			foreach(string key in Items) {
				ElviRa.Profile.IProfile kf = Config["Items/" + key];
				string visible = kf["Visible"].Value;
				// Items without a Visible setting are always listed. Otherwise the named predicate
				// is evaluated with no arguments, and a false result skips the item.
				if(visible != null) {
					Predicate v = Predicate.CreatePredicateByName(visible);
					if(!v.Evaluate()) continue;
				}
				dropdown.AddItem(new ListItem(Global.Loc.Resolve(kf["Title"].Value), kf["Value"].Value));
			}

			return span;
		}
	}
}
