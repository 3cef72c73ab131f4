/*
 * Renders a drop-down of assets returned by a profile-configured query, tagged with the attribute
 * definition it updates. A required-field validator is added when a validation message applies. A
 * definition starting with "%" is not looked up as a metadata attribute: it stays out of the
 * selection, its message comes from the profile, and filter evaluation hands its submitted value
 * to a configured resolver. Otherwise the attribute is fetched with each row, and its IsRequired
 * flag decides whether validation applies.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.ServiceLocator;

namespace ElviRa.Web {
    public class QueryDropDownColumn : CustomColumnTerm {
        private readonly string _definition;

        public QueryDropDownColumn(IProfile config) : base(config, "AssetTypeKey") {
            Title = Config["Title"].Value;
            _definition = Config["AttributeDefinition"].Value;
            if(!_definition.StartsWithOrdinal("%")) {
                Selection = AttributeSelection.Merge(Selection, new AttributeSelection(_definition, Meta));
            }
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var list = new V1DropDownList("select");
            list.Attributes.Add("_v1_updater", _definition);

            // The blank first item, with no value, lets the list start with nothing selected.
            list.AddItem(new ListItem("", null));

            foreach(Asset a in RetrieveAssets()) {
                // Each item shows the localized Name of the asset and carries its OID token as its
                // value; the name lookup runs a separate retrieval for each asset.
                list.AddItem(new ListItem(Global.Loc.Resolve(GetAssetTypeName(a.Oid)), a.Oid.Token));
            }

            string message = GetValidationMessage();
            // With a message, the list is returned together with an error span. The span holds a
            // required validator bound to the list's ID and is marked with this column's name.
            if(message != null) {
                var span = new V1Span("error") {
                    "&nbsp;*&nbsp;",
                    new DomValidators.RequiredDomValidator(args.ScriptSite){
                        ErrorMessage = Global.Loc.Resolve(message),
                        ControlToValidate = list.ID
                    }
                };
                span.Attributes.Add("error", Name);

                return new V1Container { list, span };
            }

            return list;
        }

        /// <summary>
        /// Runs the query built from the Query profile on every call, so each rendered cell
        /// retrieves the assets again.
        /// </summary>
        private AssetList RetrieveAssets() {
            Query2Builder b = new Query2Builder(this.Config["Query"]);
            QueryResult qr = Global.ServicesFrontEnd.Retrieve(b.Query());
            return qr.Assets;
        }

        private string GetValidationMessage() {
            string message = null;

            if(_definition.StartsWithOrdinal("%")) {
                message = Config["ValidationMessage"].Value;
            }
            else {
                IAttributeDefinition attr = Meta.GetAttributeDefinition(_definition);
                if(attr.IsRequired) {
                    message = Global.Loc.Resolve("Validation'Required'" + attr.DisplayName);
                }
            }

            return message;
        }

        /// <summary>
        /// Any failure while looking up or reading the Name attribute yields null instead of
        /// throwing.
        /// </summary>
        private static string GetAssetTypeName(Oid parentOid) {
            try {
                var parentDef = parentOid.AssetType.GetAttributeDefinition("Name");
                Asset parent = RetrieveSingleAsset(parentOid, new AttributeSelection() { parentDef });
                return parent.GetAttribute(parentDef).Value.ToString();
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Without a configured Resolver, the base evaluation applies. With one, a non-null value
        /// for the definition in Fake is saved through the resolver, and the method then returns
        /// true whether or not a value was saved.
        /// </summary>
        public override bool Evaluate(Asset a, NameValueCollection Fake, NameValueCollection Real, ArrayList used) {
            string resolverPath = Config["Resolver"].Value;

            if(resolverPath == null) {
                return base.Evaluate(a, Fake, Real, used);
            }

            var resolver = Global.FilterMeta.GetResolver(resolverPath);
            if(Fake[_definition] != null) {
                resolver.SaveValue(Fake[_definition]);
            }

            return true;
        }
    }
}
