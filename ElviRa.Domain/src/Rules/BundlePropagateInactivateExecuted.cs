/*
 * When a bundle's final asset state is Closed, this rule queues a cascading insert into the event
 * log. It writes one ".InactivateExecuted" row for every current bundle that has the same package
 * reference, a matching package version, and a revision at or below the changed bundle's. The
 * changed bundle meets these conditions itself, so it always gets a row too. InternalInitialize
 * must run before Process, because Process reads the four attribute definitions that
 * InternalInitialize resolves.
 */
using System;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class BundlePropagateInactivateExecuted : RuleBase, IBusinessRule
    {
        /// <summary>
        /// The Closed state as an expression, compared against the bundle's final asset state when
        /// the cascade runs.
        /// </summary>
        readonly Expression _closed = (byte)AssetState.Closed;
        IAttributeDefinition _assetState;
        IAttributeDefinition _assetVersion;
        IAttributeDefinition _assetRevision;
        IAttributeDefinition _assetReference;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetState = meta.GetAttributeDefinition("Bundle.AssetState");
            _assetVersion = meta.GetAttributeDefinition("Bundle.PackageVersion");
            _assetRevision = meta.GetAttributeDefinition("Bundle.PackageRevision");
            _assetReference = meta.GetAttributeDefinition("Bundle.PackageReference");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The condition is evaluated when the cascading change executes, so it uses the state
            // the change leaves behind.
            Predicate isClosed = ctx.Final(_assetState).EqualTo(_closed);
            SelectStatement select = new SimpleSelectStatement();
            FromClause bundle = select.From("Bundle_Now", "BU");
            JoinClause baseasset = bundle.Join("BaseAsset_Now", "BA");
            baseasset.OnFieldEqual("ID", bundle["ID"]);
            // SQL equality never matches NULL, so the version test adds an explicit both-null
            // branch. The revision test uses less-or-equal, so closing revision 3 of a package
            // emits events for revisions 1, 2 and 3 that share its reference and version.
            select.Where(
                Predicate.Equal(baseasset["ID"], bundle["ID"])
                & Predicate.Equal(bundle["PackageReference"], ctx.Final(_assetReference))
                & (
                    Predicate.Equal(bundle["PackageVersion"], ctx.Final(_assetVersion))
                    |
                    (
                        Predicate.IsNull(bundle["PackageVersion"])
                        &
                        Predicate.IsNull(ctx.Final(_assetVersion))
                    )
                )
                & Predicate.LessOrEqual(bundle["PackageRevision"], ctx.Final(_assetRevision))
            );
            InsertStatement insert = new InsertStatement(select, ctx.EventLog);
            insert.Insert("AuditID", ctx.Audit);
            insert.Insert("AssetType", bundle["AssetType"]);
            insert.Insert("AssetID", bundle["ID"]);
            // The event name is built from each row's own AssetType, so a row whose AssetType is X
            // gets the name "X.InactivateExecuted".
            insert.Insert("EventName", Expression.Concatenation(bundle["AssetType"], Expression.Literal(".InactivateExecuted", DbType.AnsiStringFixedLength)));
            // Wrapping the insert in an IfStatement means no event rows are written unless the
            // final state is Closed.
            ctx.AddCascadingChange(new IfStatement(isClosed, insert));
        }
    }
}
