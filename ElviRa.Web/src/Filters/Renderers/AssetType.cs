/*
 * Offers the configured asset types that pass Global.Visibility as drop-down options. Each option
 * is labelled with the type's localized display name and valued by its token. Before the base
 * selection runs, an All entry paired with a single type is narrowed to that type.
 */
#region IMports

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Predicates;


#endregion

namespace ElviRa.Web.Filters.Renderers {
    public class AssetType : AbstractDropDown {
        private readonly AssetTypeSelection _assetTypes;
        public AssetType(IFilterMeta meta, Configuration configuration) : base(meta, configuration) {
            _assetTypes = new AssetTypeSelection(configuration.AssetTypes, Global.MetaModel);
        }

        public IEnumerable<IAssetType> AssetTypes {
            // The visibility filter is applied lazily, so it is re-evaluated on every enumeration.
            get { return _assetTypes.Where(Global.Visibility.IsVisible); }
        }

        /// <summary>
        /// Applies when the stored value is All ("-") or missing from the list, and the list holds
        /// just All plus one type. In that case the type's token is saved first, so the base
        /// selection picks it instead of All. IsStillVisible then hides that two-item list, which
        /// leaves the filter pinned to the single type.
        /// </summary>
        protected override void SelectValueDropDown(V1DropDownList list, IFilterResolver resolver) {
            var value = Helper.Convert(resolver.LoadValue());
            if ( (value == "-") || (list.FindByValue(value) == null) ) {
                if ( ShowAll && !ShowNone && (list.Count == 2) ) {
                    resolver.SaveValue(list.AtIndex(1).Value);
                }
            }
            base.SelectValueDropDown(list, resolver);
        }

        /// <summary>
        /// Requires two real choices: more than one item without All, and more than two items with
        /// it.
        /// </summary>
        protected override bool IsStillVisible(V1DropDownList list) {
            return list.Count > 1 && (!ShowAll || list.Count > 2);
        }

        protected override void FillDropDown(V1DropDownList list) {
            foreach ( var assetType in AssetTypes ) {
                var name = Global.Loc.Resolve(assetType.DisplayName);
                var token = assetType.Token;
                list.AddItem(new System.Web.UI.WebControls.ListItem(name, token));
            }
        }

        public class Configuration : AbstractDropDown.Configuration {
            public string AssetTypes { get; set; }
        }
    }
}
