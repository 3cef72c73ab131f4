/*
 * Builds a room link cell for an asset: the link always points at the asset's own Oid, shows the
 * term's raw text, and flags whether that asset is closed or deleted.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class RoomLinkColumnMappingDataSource : ColumnMappingDataSource
    {
        public RoomLinkColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) { }

        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);
            // GetRawText supplies the text shown in the link; unlike the relation data sources, no
            // related Oid is resolved, so closed and deleted status come from the asset itself.
            string rawValue = ColumnTerm.GetRawText(arguments);

            return new RoomLinkFieldViewModel
            {
                Label = Localizer.Resolve(Column.Heading),
                IsVisible = ColumnTerm.IsVisible(ambit),

                Value = new RoomLink(asset.Oid)
                {
                    Value = rawValue,
                    IsClosed = Helper.IsAssetClosed(asset),
                    IsDeleted = Helper.IsAssetDeleted(asset)
                }
            };
        }
    }
}
