/*
 * Fills the drop-down from the cached query results by passing each asset through the subclass's
 * Transformer into Widget.FillFilterItems. The list stays visible however few items it holds.
 */
using System;

using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters.Renderers {
	public abstract class BaseDropDown : AbstractDropDown {

		protected BaseDropDown(IFilterMeta meta, Configuration configuration) : base(meta, configuration) { }

		protected override void FillDropDown(V1DropDownList list) {
			AssetList assetlist = RetrieveCachedAssetList();
			Widget.FillFilterItems(list, assetlist, 0, Transformer);
		}

		protected abstract Func<Asset, string> Transformer { get; }

		protected override bool IsStillVisible(V1DropDownList list) {
			return true;
		}
	}
}
