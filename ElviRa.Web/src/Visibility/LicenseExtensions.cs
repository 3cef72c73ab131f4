using ElviRa.Licensing;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Visibility {
	/// <summary>
	/// Columns are licensed by token in the Column dimension; manager columns are licensed by name
	/// in the same dimension.
	/// </summary>
	public static class LicenseExtensions {
		public static bool IsLicensed(this ColumnTerm term) {
			return ElviRa.Licensing.LicenseExtensions.IsLicensed(term.Token, LicenseDimension.Column);
		}
		public static bool IsLicensed(this IColumnManagerColumn column) {
			return ElviRa.Licensing.LicenseExtensions.IsLicensed(column.Name, LicenseDimension.Column);
		}
	}
}
