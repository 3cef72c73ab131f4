/*
 * On a delivery change, queues a history-tracked update that closes matching bundles. A bundle
 * matches when its package revision is at or below the delivery's final revision, it is still
 * below Closed, and its package reference and version strings equal the delivery's. Those strings
 * are compared by value through joins on the String table, each under a generated alias.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class CloseBundlesOnDelivery : RuleBase, IBusinessRule {
		private IAttributeDefinition _packageRevisionAttr;
		private IAttributeDefinition _packageReferenceAttr;
		private IAttributeDefinition _packageVersionAttr;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_packageRevisionAttr = meta.GetAttributeDefinition("Delivery.PackageRevision");
			_packageReferenceAttr = meta.GetAttributeDefinition("Delivery.PackageReference");
			_packageVersionAttr = meta.GetAttributeDefinition("Delivery.PackageVersion");
		}

		public void Process(IBusinessRuleContext ctx) {
			var update = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			// AuditBegin takes the current audit, so the changed row belongs to this change.
			update.Update("AuditBegin", ctx.Audit);
			update.Update("AssetState", (byte)AssetState.Closed);

			var bundle = update.From("Bundle_Now", "B");
			update.WhereFieldEqual("ID", bundle["ID"]);
			update.Where(Predicate.LessOrEqual(bundle["PackageRevision"], ctx.Final(_packageRevisionAttr)));
			// Bundles already at Closed or above are excluded and keep their state.
			update.Where(Predicate.LessThan(update["AssetState"], (byte)AssetState.Closed));

			// Four String joins: two reach the bundle's stored reference and version, two reach
			// the delivery's; the text values are compared, not the IDs.
			JoinClause bundleReferenceJoin = bundle.Join("String", ctx.Generate.Alias("BundleReference"));
			bundleReferenceJoin.OnFieldsEqual("ID", "PackageReference");
			JoinClause packageReferenceJoin = bundle.Join("String", ctx.Generate.Alias("PackageReference"));
			packageReferenceJoin.OnFieldEqual("ID", ctx.Final(_packageReferenceAttr));
			update.Where(Predicate.Equal(bundleReferenceJoin["Value"], packageReferenceJoin["Value"]));

			JoinClause bundleVersionJoin = bundle.Join("String", ctx.Generate.Alias("BundleVersion"));
			bundleVersionJoin.OnFieldsEqual("ID", "PackageVersion");
			JoinClause packageVersionJoin = bundle.Join("String", ctx.Generate.Alias("PackageVersion"));
			packageVersionJoin.OnFieldEqual("ID", ctx.Final(_packageVersionAttr));
			update.Where(Predicate.Equal(bundleVersionJoin["Value"], packageVersionJoin["Value"]));

			ctx.AddCascadingChange(update);
		}
	}
}
