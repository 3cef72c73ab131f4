using System;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta {
    internal class RankAttributeDefinition : CustomAttributeDefinition {
        public RankAttributeDefinition(string name, AssetType assettype, string table, string definitioncolumn, string keycolumn, string valuecolumn, bool isbasic) : base(name, assettype, AttributeType.Rank, false, null, null, null, null, table, definitioncolumn, keycolumn, valuecolumn, isbasic, true) { }

        public RankAttributeDefinition(AssetType assettype, RankAttributeDefinition basedef) : base(assettype, basedef) { }

        /// <summary>
        /// Rank changes are not kept in history.
        /// </summary>
        protected override bool IsHistorical {
            get { return false; }
        }

        protected override void InternalQueueUpdate(AssetUpdate update, object value) {
            var newrank = (Rank)value;
            UpdateRank(update, newrank);
        }

        protected override void InternalQueueInsert(AssetInsert update, object value) {
            var newrank = (Rank)value;
            UpdateRank(update, newrank);
        }

        protected override void InternalBackfillInsert(AssetInsert builder) {
            var jitter = NewRankJitter.Generate();
            var insert = new InsertStatement(Table);
            var existing = insert.From(Table).SkipLocks();
            existing.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            insert.Insert(KeyColumn, builder.ID);
            insert.Insert(DefinitionColumn, DefinitionExpression);
            // New rank = highest existing rank for this definition (0 when none) plus jitter, e.g.
            // max 1000 and jitter 300 gives 1300; existing rows are read skipping locks.
            insert.Insert(ValueColumn, Expression.Addition(Expression.IfNull(Expression.Max(existing[ValueColumn]), Expression.Zero()), (Expression)jitter));
            builder.AddNewValueAssignment(insert);
        }

        void UpdateRank(AssetUpdateBase builder, Rank newrank) {
            // Only relative moves before or after another asset are accepted.
            if (!newrank.IsBefore && !newrank.IsAfter)
                throw new DataException("Violation'NotSupported");

            builder.RankManager.UpdateRank(builder.ID, DefinitionExpression, newrank);
        }

        public override bool IsCustom {
            get { return false; }
        }

        protected override Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheck() {
            // Rank changes never count toward asset history tracking.
            return ctx => Predicate.False();
        }

        protected override SubqueryExpression ValueExpressionSubquery(Expression key) {
            var subselect = new SimpleSelectStatement();
            var table = subselect.From(Table);
            subselect.Select(table[ValueColumn]);
            table.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            table.OnFieldEqual(KeyColumn, key);
            return Expression.Subquery(subselect);
        }
    }

    /// <summary>
    /// Utility class to centralize the method for generating a new jitter value.
    /// </summary>
    /// <remarks>
    /// If debugging a set of unit tests that depend on rank values (so <see cref="Rank"/> must add
    /// the jitter), this can be used to return a jitter amount of 1:
    /// <code>
    /// NewRankJitter.Generate = () => 1;
    /// </code>
    /// </remarks>
    public static class NewRankJitter {

        static NewRankJitter() {
            // Jitter is 256 to 512 per the Generate docs; the gap leaves room to insert ranks
            // between neighbours before re-ranking.
            Generate = () => V1Random.Next(256, 512);
        }

        /// <summary>
        /// Sets the <see cref="NewRankJitter.Generate"/> to the debug version, which returns a value of exactly "1" that can be used to create deterministic rank values for debugging. Used across tests - please don't modify without understanding the implications.
        /// </summary>
        public static void UseDebug() {
            Generate = () => 1;
        }

        /// <summary>
        /// The method that generates a jitter amount. Default value is to return a random number between 256 and 512 (inclusively), which is sufficient in most cases to allow for 4-6 moves of a rank value inside that gap before re-ranking becomes necessary.
        /// </summary>
        public static Func<int> Generate { get; private set; }
    }
}
