using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web {
	/// <summary>
	/// Computes the display name for columns. Dynamically retrieves the value of the
	/// attribute definition using the associated values of the profiles columns attribute.
	/// </summary>
	public class DisplayNameColumn : CustomColumnTerm { 
		private readonly IColumnNameService _columnNameService;

		public DisplayNameColumn(Profile.IProfile config) : base(config) {
			_columnNameService = ServiceLocator.Locator.Resolve<IColumnNameService>();
			// Asset types and selection come from static members, while names come from the
			// resolved service instance.
			AssetTypes = new AssetTypeSelection(ColumnNameService.ColumnAssetTypes);
			foreach (var selection in ColumnNameService.ColumnSelection) {
				Selection.Add(selection);
			}
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			// The name returned by the service is passed through localization before display.
			return new V1Span { Global.Loc.Resolve(_columnNameService.GetName(args.Asset)) };
		}
	}
}
