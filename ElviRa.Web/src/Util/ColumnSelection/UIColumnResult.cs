/*
 * Builds the rendered cell and heading for one column of one asset. Callers set the column, asset,
 * gadget and optional cell arguments through chained setters that each return this, then call
 * Render. Render returns a new result rather than filling in this one. It falls back to an empty
 * container when the column or the asset is missing, or when the column has no term for the
 * asset's type.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Visibility;
using ElviRa.Utility;

namespace ElviRa.Web.Util.ColumnSelection
{
	public class UIColumnResult
	{
		#region Instance Fields

        private IColumnManagerColumn _column;

	    private ElviRa.Asset _asset;
        private Gadget _gadget;
        private CellArguments _cellArguments;

		#endregion

		#region Accessors

        public string Title { get; set; }

        public IRenderable Renderable { get; set; }

	    public bool HasValue { get; set; }

	    #endregion

        internal static UIColumnResult Empty()
        {
            return new UIColumnResult { Renderable = new V1Container() };
        }

        private CellArguments CellArguments
        {
            get
            {
                // Cell arguments set explicitly take priority; otherwise a fresh set is built from
                // the asset and gadget on every read.
                return _cellArguments ?? new CellArguments(_asset) { Gadget = _gadget };
            }
        }

        internal UIColumnResult FromManagerColumn(IColumnManagerColumn column)
        {
            _column = column;
            return this;
        }

        internal UIColumnResult WithAsset(ElviRa.Asset asset)
        {
            _asset = asset;
            return this;
        }

        internal UIColumnResult OnGadget(Gadget gadget)
        {
            _gadget = gadget;
            return this;
        }

        internal UIColumnResult WithCellArguments(CellArguments cellArguments)
        {
            _cellArguments = cellArguments;
            return this;
        }

        internal UIColumnResult Render()
        {
            // Without a column or an asset the result is Empty(): an empty container with HasValue
            // false and Title null.
            if (_column == null || _asset == null) return Empty();

            var columnTerm = _column[_asset.AssetType];

            V1ControlRenderer control = columnTerm != null
                ? columnTerm.GetCellContents(CellArguments) 
                : new V1Container();

            // HasValue mirrors the control's HasContent, so a column with no term for this asset
            // type reports no value but still carries its heading.
            return new UIColumnResult
            {
                HasValue = control.HasContent,
                Renderable = control,
                Title = _column.Heading
            };
        }
    }
}
