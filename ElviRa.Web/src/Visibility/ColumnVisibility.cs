/*
 * Decides manager column visibility, cached by column name. The column must be licensed by name.
 * It is hidden when any non-empty list among asset types, attributes and selection has every entry
 * hidden. An empty list never hides it.
 */
using System.Linq;

namespace ElviRa.Web.Visibility {
	public class ColumnVisibility : Visibility {
		private readonly IColumnManagerColumn _column;

		public ColumnVisibility(IColumnManagerColumn column) {
			this._column = column;
		}

		public bool IsVisible(Ambit ambit) {
			if(!_column.IsLicensed()) {
				return false;
			}
			if(_column.AssetTypes.Any() && _column.AssetTypes.All(term => !term.IsVisible(ambit))) {
				return false;
			}
			if(_column.Attributes.Any() && _column.Attributes.All(def => !def.IsVisible(ambit))) {
				return false;
			}
			if(_column.Selection.Any() && _column.Selection.All(ctb => !ctb.IsVisible(ambit))) {
				return false;
			}
			return true;
		}

		public object CacheKey { get { return _column.Name; } }
	}
}
