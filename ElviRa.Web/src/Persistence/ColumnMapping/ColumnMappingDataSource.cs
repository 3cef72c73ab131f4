/*
 * Abstract base for data sources that turn one named column into a per-asset view value.
 * GetSelection must be called before GetValue. It looks up the column and its term for the asset
 * type and stores them in fields that subclasses read through Column and ColumnTerm. It also
 * returns the attribute definitions the query must load for those subclasses to compute their
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public abstract class ColumnMappingDataSource : IMappingDataSource {
        private readonly IColumnManager _columnManager;
        private readonly string _columnName;
        private readonly IControlManager _controlManager;
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        /// <summary>
        /// Both fields are null until GetSelection runs, and each call overwrites them with the
        /// column and term for the latest asset type.
        /// </summary>
        private IColumnManagerColumn _column;
        private ColumnTerm _columnTerm;
        /// <summary>
        /// Only subclasses that pass isDeferred turn this on; the others keep the default false.
        /// </summary>
        private readonly bool _isDeferred;

        protected ColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver, bool isDeferred = false)
        {
            _columnManager = columnManager;
            _columnName = columnName;
            _controlManager = controlManager;
            _localizer = localizer;
            _urlResolver = urlResolver;
            _isDeferred = isDeferred;
        }

        protected IColumnManager ColumnManager {
            get { return _columnManager; }
        }

        protected IControlManager ControlManager {
            get { return _controlManager; }
        }

        protected ILocalizer Localizer {
            get { return _localizer; }
        }

        protected IUrlResolver UrlResolver {
            get { return _urlResolver; }
        }

        protected IColumnManagerColumn Column {
            get { return _column; }
        }

        protected ColumnTerm ColumnTerm {
            get { return _columnTerm; }
        }

        protected bool IsDeferred {
            get { return _isDeferred; }
        }

        public abstract object GetValue(Asset asset);

        public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType) {
            _column = ColumnManager.GetColumn(_columnName);
            // An unknown column name fails the whole selection with an exception instead of
            // yielding an empty list.
            if (_column == null) {
                throw new System.Exception(string.Format("Column {0} doesn't exist.", _columnName));
            }

            // The column's indexer gives the term for this asset type; a null result means the
            // column has no term for that type.
            _columnTerm = Column[assetType];
            if (ColumnTerm == null) {
                throw new System.Exception(string.Format("Column '{0}' doesn't support asset type '{1}'.", _columnName, assetType.DisplayName));
            }

            var assetTypeFields = new List<IAttributeDefinition>();
    
            if (Helper.ImportantFieldsAttribute(assetType) != null)
            {
                assetTypeFields.Add(Helper.ImportantFieldsAttribute(assetType));
            }

            // Skip loading the selection value if the column is deferred
            if (IsDeferred) return Enumerable.Empty<IAttributeDefinition>();

            // Keeps the term's selection and needed attributes only when the requested type is or
            // derives from their owning type. It then appends each concrete subtype's
            // ScopeRelation and the important-fields definition. Duplicates are not removed.
            return ColumnTerm.Selection.Concat(ColumnTerm.GetNeededAttributes(ControlManager))
                .Where(definition => assetType.Is(definition.AssetType))
                .Concat(assetType.ConcreteAssetTypes.Select(type => type.ScopeRelation))
                .Concat(assetTypeFields);
        }
    }
}
