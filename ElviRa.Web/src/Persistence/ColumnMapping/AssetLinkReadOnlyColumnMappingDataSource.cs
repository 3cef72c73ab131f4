/*
 * Read-only form of the asset link column data source. It takes the same constructor inputs as the
 * base class, but builds read-only field models and treats assets as non-editable.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class AssetLinkReadOnlyColumnMappingDataSource : AssetLinkColumnMappingDataSource
    {
        public AssetLinkReadOnlyColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
        }

        protected override AssetLinkFieldViewModel GetNewModel()
        {
            return new AssetLinkReadOnlyFieldViewModel();
        }

        /// <summary>
        /// The asset is ignored, so no cell in this column can be edited.
        /// </summary>
        protected override bool IsEditable(Asset asset)
        {
            return false;
        }
    }
}
