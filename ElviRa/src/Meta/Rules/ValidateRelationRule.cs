/*
 * Business rules that check relation values point at existing assets of the related type before
 * the save. The single-value rule adds one prevalidation that throws when the final id has no
 * matching row, and, for a required relation, also when the id is null. The multi-value subclass
 * instead checks the added and removed id lists separately, and throws when any non-null id lacks
 * a row. The error text and related type are fixed at initialization from the relation token.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules {
	internal class ValidateRelationRule : IBusinessRule {
		protected IAttributeDefinition _relation;
		protected IAssetType _assettype;
		private string _name;
		protected ThrowStatement _throwstmt;

		public ValidateRelationRule(IMetaModel meta, IAttributeDefinition attribdef) {
			// The name argument is ignored, because Initialize derives the rule name from the
			// token.
			Initialize(meta, null, attribdef.Token);
		}

		#region IBusinessRule Members
		public string Name {
			get {return _name;}
		}
		#endregion

		public void Initialize(IMetaModel meta, string name, string initializer) {
			_relation = meta.GetAttributeDefinition(initializer);
			_assettype = _relation.RelatedAssetType;
			_name = "Validate." + initializer;
			_throwstmt = new ThrowStatement("Violation'Invalid'" + initializer);
		}

		public void Process(IBusinessRuleContext ctx) {
			InternalProcess(ctx);
		}

		private static Statement BuildStatement(IBusinessRuleContext ctx, IAssetType assettype, Expression idexpr, bool required, Statement throwstmt) {
			SimpleSelectStatement select = new SimpleSelectStatement();
			FromClause t = ctx.EnlistAssetTable(assettype, select, null, true);
			t.OnFieldEqual("ID", idexpr);
			// A required relation throws on a null id or a missing row; an optional one throws
			// only for a non-null id with no row, so null is accepted.
			Predicate pred = required ?
				Predicate.Or(Predicate.IsNull(idexpr), Predicate.NotExists(select)) :
				Predicate.And(Predicate.IsNotNull(idexpr), Predicate.NotExists(select));
			return new IfStatement(pred, throwstmt);
		}

		protected virtual void InternalProcess(IBusinessRuleContext ctx) {
			ctx.AddPrevalidation(BuildStatement(ctx, ctx.Final(_relation)));
		}

		protected Statement BuildStatement(IBusinessRuleContext ctx, Expression idexpr) {
			return BuildStatement(ctx, _assettype, idexpr, _relation.IsRequired, _throwstmt);
		}
	}

	internal class ValidateMultiRelationRule : ValidateRelationRule {
		public ValidateMultiRelationRule(IMetaModel meta, IAttributeDefinition attribdef) : base(meta, attribdef) {}
		
		protected override void InternalProcess(IBusinessRuleContext ctx) {
			//Add
			ListExpression added = ctx.Added(_relation);
			// Lists with no items add no check.
			if (added.Items.Count > 0)
				ctx.AddPrevalidation(BuildStatement(added, ctx, "added"));

			//Remove
			ListExpression removed = ctx.Removed(_relation);
			if (removed.Items.Count > 0)
				ctx.AddPrevalidation(BuildStatement(removed, ctx, "removed"));
		}

		private IfStatement BuildStatement(ListExpression values, IBusinessRuleContext ctx, string action) {
			Vector V = new Vector(values);
			SimpleSelectStatement select = new SimpleSelectStatement();
			FromClause T = select.From(V, ctx.Generate.Alias(action + "_" + _relation.Token));
			FromClause.Field V1 = T[V.FieldName];

			SimpleSelectStatement notexists = new SimpleSelectStatement();
			FromClause notexistsT = ctx.EnlistAssetTable(_assettype, notexists, null, true);
			notexistsT.OnFieldEqual("ID", V1);

			// Null entries in the list are skipped, and a single missing id among many is enough
			// to throw.
			select.Where(Predicate.IsNotNull(V1));
			select.Where(Predicate.NotExists(notexists));
			return new IfStatement(Predicate.Exists(select), _throwstmt);
		}
	}
}
