using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Base class for a column that represents a relation (AssetLink, AssetLinks, JoinThrough)
    /// </summary>
    public abstract class RelationColumnMappingDataSource : ColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public RelationColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer, urlResolver)
        {}

        /// <summary>
        /// Gets the Oid of the asset to display the value for.
        /// </summary>
        /// <param name="columnTerm"></param>
        /// <param name="value"></param>
        /// <param name="asset"></param>
        /// <returns></returns>
        protected Oid GetOid(ColumnTerm columnTerm, object value, Asset asset)
        {
            // An Oid value wins. A join-through column reads the left side of the join, and
            // anything else points back at the row's own asset.
            if (value is Oid)
                return (Oid)value;
            else if (IsJoined(columnTerm))
                return RetrieveJoinThroughOid(columnTerm, asset);
            else
                return asset.Oid;
        }

        /// <summary>
        /// Retrieves joint through Oid for given column term.
        /// </summary>
        /// <param name="columnTerm"></param>
        /// <param name="asset"></param>
        /// <returns></returns>
        protected Oid RetrieveJoinThroughOid(ColumnTerm columnTerm, Asset asset)
        {
            // The hard cast assumes IsJoined already proved this is an attribute term.
            AttributeColumnTerm term = (AttributeColumnTerm)columnTerm;
            return ((Oid)(asset.GetAttributeValue(term.Definition.LeftDefinition)));
        }

        /// <summary>
        /// Wether this attribute is joined or not.
        /// </summary>
        /// <param name="columnTerm"></param>
        /// <returns></returns>
        protected bool IsJoined(ColumnTerm columnTerm)
        {
            // A term with no related attribute, or one that is not an attribute term, counts as
            // not joined.
            AttributeColumnTerm term = columnTerm as AttributeColumnTerm;
            return term != null && term.Definition.RelatedAttribute != null;
        }
    }
}
