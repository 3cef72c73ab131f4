/*
 * After each change by a known member, a cascading UpdateOrInsert into AssetAuditChangedByLast
 * sets AuditID to the current audit. It targets the row keyed by asset id, asset type token and
 * ChangedByID.
 */
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    internal class TrackAssetAuditChangedByLast: IBusinessRule
    {
        /// <summary>
        /// The constructor and Initialize ignore their arguments; the rule takes no configuration.
        /// </summary>
        public TrackAssetAuditChangedByLast(IMetaModel model, AssetType type)
        {
        }

        public void Initialize(IMetaModel meta, string name, string initializer)
        {
        }

        public string Name => "TrackAssetAuditChangedByLast";

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddCascadingChange(
                If(ctx.ChangedBy.IsNotNull()).Then(
                    UpdateOrInsert("AssetAuditChangedByLast")
                        .Set("AuditID").To(ctx.Audit)
                        .Where("ID").Is(ctx.ID)
                        .Where("AssetType").Is(Expression.Literal(ctx.MainAssetType.Token, DbType.AnsiStringFixedLength))
                        .Where("ChangedByID").Is(ctx.ChangedBy)));
        }

        /// <summary>
        /// If and UpdateOrInsert only wrap constructors so that Process reads as one fluent
        /// statement.
        /// </summary>
        private static IfStatement If(Predicate condition)
        {
            return new IfStatement(condition);
        }

        private static UpdateOrInsertStatement UpdateOrInsert(string tablename)
        {
            return new UpdateOrInsertStatement(tablename);
        }
    }
}
