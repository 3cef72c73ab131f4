/*
 * Manages a per-attribute "required by customer" flag. The base class only sets the flag in
 * memory. The persisting subclass also mirrors each change as one token row in a
 * RequiredAttributeDefinitions table, and Load reads those rows back to set flags on matching
 * definitions. An attribute counts as related to an asset type when its own asset type, or its
 * related asset type, Is that type. Related required attributes are found by scanning every asset
 * type in the model.
 */
using System.Linq;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public abstract class RequiredAttributeDefinitionService : IRequiredAttributeDefinitionService
    {
        public abstract void Load(IMetaModel metaModel);

        public virtual void MakeRequired(IAttributeDefinition attributeDefinition)
        {
            attributeDefinition.IsRequiredByCustomer = true;
        }

        public virtual void MakeOptional(IAttributeDefinition attributeDefinition)
        {
            attributeDefinition.IsRequiredByCustomer = false;
        }

        public bool IsRequired(IAttributeDefinition attributeDefinition)
        {
            return attributeDefinition.IsRequiredByCustomer;
        }

        public bool IsAnyAttributeRequired(IAssetType assetType, IMetaModel metaModel)
        {
            return RequiredRelatedAttributes(assetType, metaModel).Count > 0;
        }

        /// <summary>
        /// Walks every asset type in the model, not just the given one, so a required attribute on
        /// another type that points to assetType through RelatedAssetType is also collected.
        /// </summary>
        private AttributeSelection RequiredRelatedAttributes(IAssetType assetType, IMetaModel metaModel)
        {
            var ret = new AttributeSelection();

            var assetTypes = metaModel.GetAllAssetTypes();
            foreach (IAssetType entity in assetTypes)
            {
                var requiredAttributes = entity.GetAllAttributeDefinitions().Where(ad => ad.IsRequiredByCustomer);
                var related = requiredAttributes.Where(ad => ad.IsRelatedTo(assetType));

                ret.Add(related);
            }

            return ret;
        }

        /// <summary>
        /// MakeOptional is virtual, so in the persisting subclass this loop also deletes each
        /// attribute's stored row.
        /// </summary>
        public void MakeAllAttributesOptional(IAssetType assetType, IMetaModel meta)
        {
            AttributeSelection related = RequiredRelatedAttributes(assetType, meta);
            foreach (IAttributeDefinition attributeDefinition in related)
            {
                MakeOptional(attributeDefinition);
            }
        }

        /// <summary>
        /// This bypasses the virtual MakeRequired and MakeOptional, so Load can set flags without
        /// writing rows back to the table it just read.
        /// </summary>
        protected void SetRequiredness(IAttributeDefinition def, bool value)
        {
            def.IsRequiredByCustomer = value;
        }
    }

    internal static class AttributeDefinitionExtensions
    {
        public static bool IsRelatedTo(this IAttributeDefinition attribute, IAssetType assetType)
        {
            // When RelatedAssetType is null, only the attribute's own asset type is checked.
            return attribute.AssetType.Is(assetType) ||
                   attribute.RelatedAssetType != null && attribute.RelatedAssetType.Is(assetType);
        }
    }

    public class PersistingRequiredAttributeDefinitionService : RequiredAttributeDefinitionService
    {
        private readonly IDataStore _dataStore;
        private const string _requiredAttributeDefinitionsTable = "RequiredAttributeDefinitions";

        public PersistingRequiredAttributeDefinitionService(IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        public override void MakeRequired(IAttributeDefinition attributeDefinition)
        {
            // The guard writes only on a real change, so repeated calls do not insert duplicate
            // token rows. The flag is set before Execute runs, so a failing insert leaves the flag
            // set in memory.
            if (!IsRequired(attributeDefinition))
            {
                base.MakeRequired(attributeDefinition);
                var statement = new InsertStatement(_requiredAttributeDefinitionsTable);
                statement.Insert("Token", attributeDefinition.Token);

                var batch = new Batch();
                batch.Statements.Add(statement);
                _dataStore.Execute(batch);
            }
        }

        public override void MakeOptional(IAttributeDefinition attributeDefinition)
        {
            // Mirrors MakeRequired: the row is deleted only when the flag was set, and the
            // in-memory flag is cleared before the delete executes.
            if (IsRequired(attributeDefinition))
            {
                base.MakeOptional(attributeDefinition);

                var statement = new DeleteStatement(_requiredAttributeDefinitionsTable);
                statement.WhereFieldEqual("Token", attributeDefinition.Token);

                var batch = new Batch();
                batch.Statements.Add(statement);
                _dataStore.Execute(batch);
            }
        }

        public override void Load(IMetaModel metaModel)
        {
            SelectStatement statement = new SimpleSelectStatement();
            FromClause from = statement.From(_requiredAttributeDefinitionsTable);
            SelectColumn tokenColumn = statement.Select(from["Token"]);

            var batch = new Batch();
            batch.Statements.Add(statement);
            _dataStore.Execute(batch);

            // Each row's token is read by its select column index; tokens with no matching
            // definition in the meta model are skipped.
            foreach (System.Data.DataRow dataRow in statement.Result.Rows)
            {
                var attributeName = (string)dataRow[tokenColumn.Index];
                IAttributeDefinition definition;
                if (metaModel.TryGetAttributeDefinition(attributeName, out definition))
                {
                    SetRequiredness(definition, true);
                }
            }
        }
    }
}
