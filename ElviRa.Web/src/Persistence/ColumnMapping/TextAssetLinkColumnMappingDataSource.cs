/*
 * Builds a text-style asset link cell. GetValue uses the term's value when it is an Oid; otherwise
 * the base class picks the join-through Oid or the asset's own Oid. The link's closed and deleted
 * flags then come from either the asset or its related asset.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class TextAssetLinkColumnMappingDataSource : RelationColumnMappingDataSource
    {
        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);
            object value = ColumnTerm.GetValue(arguments);
            // The raw text is used as the link's label rather than the value, which may be an Oid.
            string rawValue = ColumnTerm.GetRawText(arguments);
            Oid oid = GetOid(ColumnTerm, value, asset);
            AttributeColumnTerm column = ColumnTerm as AttributeColumnTerm;
            IAttribute attribute = asset.GetAttribute(column.Definition);
            // isSelf decides whose state is reported: it is true when GetOid fell back to the
            // asset itself or when the value named that same asset.
            bool isSelf = oid == asset.Oid;

            // Edit rights check only the term and the asset's read-only state; no attribute-level
            // read-only check is made here.
            return new TextAssetLinkFieldViewModel
                       {
                           Label = Localizer.Resolve(Column.Heading),
                           IsVisible = ColumnTerm.IsVisible(ambit),
                           Name = ColumnTerm.Token,
                           IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset),
                           IsRequired = ColumnTerm.IsRequired,
                           IsImportant = Helper.IsImportant(asset, attribute.Definition),
                           Value = new AssetLink(oid)
                                      {
                                          Value = rawValue,
                                          IsClosed = isSelf ? Helper.IsAssetClosed(asset) : Helper.IsRelatedAssetClosed(attribute),
                                          IsDeleted = isSelf ? Helper.IsAssetDeleted(asset) : Helper.IsRelatedAssetDeleted(attribute)
                                      }
                       };
        }

        public TextAssetLinkColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver)
           : base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
        }
    }
}
