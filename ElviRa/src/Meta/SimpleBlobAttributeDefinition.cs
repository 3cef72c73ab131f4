/*
 * Defines an attribute whose values are binary blobs held in a blob store, with the asset row
 * keeping only an integer key. Reading goes through Enlist, which adds the key column plus a blob
 * handle and a data length computed over the stored value. The plain select-statement paths and
 * ordering throw. Writing turns each value into a key: null clears it, an already stored
 * DataStoreBlob reuses its ID, and any other blob gets a new key row. For a blob with content, a
 * handle output parameter is also declared and a save of its bytes is queued against that key.
 */
using System.Collections;
using System.Data;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class SimpleBlobAttributeDefinition : SimpleTextAttributeDefinitionBase
    {

        /// <summary>
        /// The cast throws if Strings is not a BlobStoreModel; the name-based constructor always
        /// supplies one.
        /// </summary>
        private BlobStoreModel BlobStore
        {
            get { return (BlobStoreModel) Strings; }
        }

        public SimpleBlobAttributeDefinition(string name, AssetType assettype, bool isrequired, bool isreadonly, string attributecolumn, bool isbasic) :
            base(name, assettype, AttributeType.Blob, isrequired, isreadonly, attributecolumn, new BlobStoreModel(name, attributecolumn), isbasic)
        {
        }

        /// <summary>
        /// The base is a blob definition, so the inherited store is its BlobStoreModel.
        /// </summary>
        public SimpleBlobAttributeDefinition(AssetType assettype, SimpleBlobAttributeDefinition basedef) :
            base(assettype, basedef)
        {
        }

        /// <summary>
        /// Applies view security first, then enlists the key column from the owning asset table,
        /// using the base definition's table when this one is inherited. It also enlists two
        /// computed columns over the stored value field, aliased "Handle" and "Size". The store
        /// table and value column go into the result so the content can be read later through the
        /// handle.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            join.ApplyViewSecurity();
            var complete = GetField(join);
            var mytable = Base == null ? AssetType.EnlistAssetTable(join) : Base.AssetType.EnlistAssetTable(join);
            var mycolumn = join.EnlistColumn(mytable[Column]);
            var blob = join.EnlistColumn(Expression.BlobHandle(complete), "Handle");
            var size = join.EnlistColumn(Expression.DataLength(complete), "Size");
            return new BlobSelectedAttribute(originator, Strings.Table, StringStoreModel.ValueColumn, mycolumn, blob, size);
        }

        /// <summary>
        /// Blob content is not selectable through a plain select statement; it is read through
        /// Enlist instead.
        /// </summary>
        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// The operator is screened before deferring to the base, which turns Like into a full-text
        /// predicate.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op, polarity, value, statement, join);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
        }

        public override void SetOrder(Order direction, AssetJoin join)
        {
            ThrowNotSupported();
        }

        /// <summary>
        /// Unlike the base, the key is declared as an output parameter rather than a batch
        /// variable.
        /// </summary>
        protected override Expression StringToID(AssetUpdateBase update, object value)
        {
            var id = update.Batch.OutputParameter(update.Generate.Alias("new_" + Token), DbType.Int32);
            if (value == null || value == DB.Null)
            {
                var assign = new SimpleSelectStatement();
                assign.Assign(id, Expression.Null());
                update.AddNewValueAssignment(assign);
            }
            else if (value is DataStoreBlob)
            {
                var assign = new SimpleSelectStatement();
                assign.Assign(id, ((DataStoreBlob)value).ID);
                update.AddNewValueAssignment(assign);
            }
            else
            {
                // The key statement gets a null value, so it creates the key row without text; the
                // bytes are written separately. Any value that is not a Blob fails the cast below.
                update.AddNewValueAssignment(GetStringToKeyStatement(update.Batch, update.Generate, id, null));
                var blob = (Blob)value;
                // An empty blob keeps its new key but skips the handle and the save; for example,
                // Size 0 queues only the key statement.
                if (blob.Size > 0)
                {
                    // The handle statement uses id, so it is queued after the key assignment, and
                    // the save needs both id and ptr.
                    var ptr = update.Batch.OutputParameter(update.Generate.Alias("ptr_" + Token), DbType.Binary);
                    update.AddNewValueAssignment(BlobStore.GetBlobHandleStatement(id, ptr));
                    update.QueueBlobSave(Strings.Table, StringStoreModel.ValueColumn, blob, id, ptr);
                }
            }

            return id;
        }
    }
}
