/*
 * Links a List to the scheme when exactly one non-deleted scheme exists and the list's final Team
 * is null. The count guard and the insert filter Scheme_Now in the same way, so when the guard
 * holds, the insert writes a single SchemeSelectedValues row.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AutoAssignListToWorkspace : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _team;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _team = meta.GetAttributeDefinition("List.Team");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var select = new SimpleSelectStatement("Scheme_Now");
            select.Select(Expression.Count(), null);
            select.Where(Predicate.NotEqual(select["AssetState"], (byte)AssetState.Deleted));
            // The guard compares the count with 1, so nothing is inserted when there are zero live
            // schemes or several.
            var whenClause = Predicate.Equal(Expression.Subquery(select), 1);

            var insertSelectedValues = new InsertStatement("SchemeSelectedValues");
            // The insert selects only from Scheme_Now rows that are not deleted, so the list is
            // linked to the single live scheme.
            var schemes = insertSelectedValues.From("Scheme_Now");
            insertSelectedValues.Where(Predicate.NotEqual(schemes["AssetState"], (byte)AssetState.Deleted));
            insertSelectedValues.Insert("SchemeID", schemes["ID"]);
            insertSelectedValues.Insert("ListID", ctx.ID);
            // AuditEnd is left unset. TransitionEpicStatusWhenChildStatusChanges joins
            // SchemeSelectedValues on AuditEnd IS NULL, so it treats such a row as a current link.
            insertSelectedValues.Insert("AuditBegin", ctx.Audit);

            ctx.AddCascadingChange(
                new IfStatement(whenClause.And(ctx.Final(_team).IsNull()), insertSelectedValues));
        }
    }
}
