using System;
using System.Collections;
using System.Linq;

using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
    /// <summary>
    /// An AssetInsert is a particular implementation of an AssetUpdateBase that handles insert operations. The
    /// rendering algorithm provided in the AssetUpdateBase base class is the algorithm that handles updates.
    /// Insert and Modify operations only differ in their minor details. AssetInsert overrides the default rendering
    /// behavior where necessary to provide an insert operation instead of an update.
    /// </summary>
    class AssetInsert : AssetUpdateBase, IDefaultRuleContext
    {
        private readonly AssetInsert _baseinsert;
        private readonly Variable _idvariable;

        public AssetInsert(UpdateBuilder builder, AssetType assettype, Variable idvariable, IDictionary map)
            : this(null, builder, assettype, idvariable, map)
        {}

        private AssetInsert(AssetInsert main, UpdateBuilder builder, AssetType assettype, Variable idvariable, IDictionary map)
            : base(main, builder, assettype, map)
        {
            _idvariable = idvariable;

            if (assettype.Base != null)
            {
                // Builds the base-type chain recursively. Each level shares the same ID variable
                // and map, and passes the most specific insert as main so all levels share its
                // statement collections.
                _baseinsert = new AssetInsert(main ?? this, builder, assettype.Base, idvariable, _map);
            }

            // AddRangeUniquely keeps a rule that appears on several levels from being registered
            // twice on this level.
            _rules.AddRangeUniquely(assettype.InsertRules);
        }

        protected override void RegisterRules(AttributeDefinition attribdef)
        {
            // Walks from the attribute up its Base definitions, so the insert rules of overridden
            // definitions apply as well.
            for (var next = attribdef; next != null; next = next.Base)
            {
                _rules.AddRangeUniquely(next.InsertRules);
            }
        }

        protected override void RegisterEventRules(AttributeDefinition attribdef)
        {
            for (var next = attribdef; next != null; next = next.Base)
            {
                _rules.AddRangeUniquely(next.InsertRules.Where(rule => rule is IMetaEventDefinition));
            }
        }
        protected override void SetValue(AttributeDefinition attribdef, object value)
        {
            attribdef.QueueInsert(this, value);
            RegisterRules(attribdef);
        }

        private void BackfillMissingAttributes()
        {
            if (_baseinsert != null)
            {
                // Base levels are backfilled before this one, in line with the general-to-specific
                // order of ProcessRules.
                _baseinsert.BackfillMissingAttributes();
            }

            // Supports low-code definitional attributes fill in durring an INSERT operation.
            foreach (AttributeDefinition attribdef in _assettype.BackfillAttributes)
            {
                attribdef.BackfillInsert(this);

                // Every backfilled attribute has its rules registered, whether its value comes
                // from a default rule or from one of its own insert rules.
                RegisterRules(attribdef);
            }
        }

        #region AssetInsert Members

        protected override AssetUpdateBase BaseUpdate
        {
            get { return _baseinsert; }
        }

        public override Target Tracked(bool trackMySide, bool trackRelatedSide)
        {
            // An insert never tracks its own side, since there is no earlier row to record.
            return trackRelatedSide ? _builder.Tracked : null;
        }

        public override Expression ID
        {
            get { return _idvariable; }
        }

        public override Oid AssetOid
        {
            // Reads the variables' current values, so this is only meaningful once the batch has
            // given the ID and audit variables values.
            get{ return new Oid(_assettype, (int) _idvariable.Value, (int) Audit.Value); }
        }

        public override void Render()
        {
            DebugAsset();

            // This actually inserts the actual backfill into the Map.
            // need to be executed before ProcessRules();
            BackfillMissingAttributes();

            // This actually executes the Attribute Rules process. like ProRef(Backfill= true) or LinkedWorkitem((Default='Primaryworkitem') to add those into the Map.
            // The purpose of doing this at this point is to have all the attributes needing backfill into the rules mix and ready for final execution.
            ProcessRules();

            // The ID must be generated before any assignment or check uses it.
            RenderGenerateID(Batch);
            RenderNewValueAssignments(Batch);
            RenderPrevalidations(Batch);
            RenderSecurityChecks(Batch);

            // The very order is important: Everything below this should become inert when security fails.
            RenderInsertAssetRecord();
            // The Asset_Now row comes first, then one row per level of the type chain.
            RenderInsertRecord(Batch, _assettype);

            RenderTrackAuditStrings(Batch);

            RenderPreCascadingChanges(Batch);
            RenderCascadingChanges(Batch);

            RenderMultiMultiUpdates(Batch);
            RenderPostvalidations(Batch);
        }

        /// <summary>
        /// Inserting is creating a new immutable/virtual table out of whole cloth. It is a whole new AssetType, there is no update.
        /// </summary>
        public override void TrackMe(OutputClause output, Expression id, AssetType assetType)
        {
            // nope, this table isn't SELECT-able in the OUTPUT clause.
        }

        public override void TrackRelated(OutputClause output, Expression id, AssetType assetType)
        {
            Expression type = Expression.Null();

            // A type without subtypes records its own token. Otherwise the concrete type is
            // unknown here and is handed to the builder to be tracked.
            if (!assetType.HasTypes)
            {
                type = assetType.TokenExpression;
            }
            else
            {
                TrackUnknownAssetTypeOne(assetType);
            }

            AssetMaintainHistory.OutputIntoOne(output, id, type);
        }

        private void RenderInsertAssetRecord()
        {
            var s = new InsertStatement("Asset_Now");

            s.Insert("ID", ID);

            // The Asset_Now row takes the main, most specific type, while the per-level rows take
            // the concrete type passed to RenderInsertRecord.
            s.Insert("AssetType", _mainassettype.TokenExpression);
            s.Insert("AuditBegin", Audit);
            // On insert the creation audit and the first audit are the same value.
            s.Insert("CreateAudit", Audit);

            Batch.Statements.Add(s);
        }

        protected void DebugAsset()
        {
            Batch.Comment("Insert new " + MainAssetType.Token);
        }

        private void RenderGenerateID(Batch batch)
        {
            // generate the new identifier for this "instance"
            var statement = new InsertStatement("IDSource", _idvariable);
            batch.Statements.Add(statement);
        }

        #endregion
    }
}
