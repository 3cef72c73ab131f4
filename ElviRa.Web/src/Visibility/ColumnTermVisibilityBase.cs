/*
 * Shared checks behind the column term visibility kinds. Every kind is cached by the term's token,
 * so terms that share a token share one cached answer per ambit.
 */
using System.Linq;
using System.Security;

namespace ElviRa.Web.Visibility {
	internal abstract class ColumnTermVisibilityBase : Visibility {
		private readonly ColumnTerm _columnTerm;

		protected ColumnTermVisibilityBase(ColumnTerm columnTerm) {
			this._columnTerm = columnTerm;
		}

		public abstract bool IsVisible(Ambit ambit);

		public object CacheKey { get { return _columnTerm.Token; } }

		protected bool ColumnTermIsUnlicensed() {
			return !_columnTerm.IsLicensed();
		}

		/// <summary>
		/// Returns false for a term with no asset types, so this check never hides such a term.
		/// </summary>
		protected bool AllAssetTypesAreInvisible(Ambit ambit) {
			return _columnTerm.AssetTypes.Any() &&
			       _columnTerm.AssetTypes.All(term => !term.IsVisible(ambit));
		}

		protected bool AllAttributesAreInvisible(Ambit ambit) {
			return _columnTerm.Selection.Any() &&
			       _columnTerm.Selection.All(c => !c.IsVisible(ambit));
		}

		/// <summary>
		/// Unlike AllAttributesAreInvisible, one hidden attribute is enough here. An empty
		/// selection gives false.
		/// </summary>
		protected bool AnyAttributeIsInvisible(Ambit ambit) {
			return _columnTerm.Selection.Any(c => !c.IsVisible(ambit));
		}

		protected bool IsMainAttributeVisible(Ambit ambit) {
			// Requires a non-empty selection, because the first entry stands for the whole term.
			return _columnTerm.Selection[0].IsVisible(ambit);
		}
	}
}
