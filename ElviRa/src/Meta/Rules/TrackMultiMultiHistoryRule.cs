using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules {
    //FR: MultiMulti changes are complex.  This forces MMA when anything in the MMA changes.
    internal abstract class TrackHistoryRuleBase : IBusinessRule {
        //NOTE: even though we protect this, no subclass should ever specify
        //an initializer, unless it's OK to end up with multiple instances
        //of the same subclass of this class in the meta model
        protected TrackHistoryRuleBase(IMetaModel meta) {
            // Initialize ignores its arguments, so the meta model passed here, even null, is never
            // used.
            Initialize(meta, null, null);
        }

        #region IBusinessRule Members
        public abstract string Name {get;}
        /// <summary>
        /// Does nothing. Subclass state is set in their constructors.
        /// </summary>
        public void Initialize(IMetaModel meta, string name, string initializer) {
        }

        public void Process(IBusinessRuleContext ctx) {
            InternalProcess(ctx);
        }
        #endregion

        protected virtual void InternalProcess(IBusinessRuleContext ctx) {
            ctx.AddCascadingChange(BuildAuditStatement(ctx));
        }

        protected virtual Statement BuildAuditStatement(IBusinessRuleContext ctx) {
			// The same literal feeds both the insert and the existence check, so they compare the
			// same value.
			LiteralExpression typeliteral = Expression.Literal(ctx.MainAssetType.Token, System.Data.DbType.AnsiStringFixedLength);
			InsertStatement insert = new InsertStatement("MultiMultiAudit");
            insert.Insert("ID", ctx.ID);
            insert.Insert("AssetType", typeliteral);
            insert.Insert("AuditID", ctx.Audit);
            // Inserts only when some tracked term holds and no row exists yet for this ID, type
            // and audit. That gives at most one row per audit.
            return new IfStatement(ShouldGenerateAudit(ctx, typeliteral), insert);
        }

		protected Predicate ShouldGenerateAudit(IBusinessRuleContext ctx, Expression typeexpr) {
            //IU: There exists an MMA row for this ID/Audit combo
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause T = select.From("MultiMultiAudit", ctx.Generate.Alias("A"));
            T.OnFieldEqual("ID", ctx.ID);
            T.OnFieldEqual("AssetType", typeexpr);
            T.OnFieldEqual("AuditID", ctx.Audit);

			// Starts as an OR with no terms. TrackHistoryConditionallyAtMultiMultiAuditRule adds
			// terms to it later through ctx.Map.
			LogicPredicate tracked = Predicate.Or((IEnumerable<Predicate>)null);
			// Registered under MakeKey(ctx) so the conditional rule can look it up. This must run
			// before that rule on the same context.
			ctx.Map.Add(MakeKey(ctx), tracked);

			return tracked.And(Predicate.NotExists(select));
		}

		protected Pair MakeKey(IBusinessRuleContext ctx) {
			// Key pairs the context with a fixed string, so each context has its own tracked
			// predicate.
			return new Pair(ctx, "MultiMultiAudit");
		}

	}

	internal class TrackAtMultiMultiAuditDefaultRule : TrackHistoryRuleBase {
		/// <summary>
		/// Shared single instance built with a null meta model, which the base never reads.
		/// </summary>
		public static readonly TrackAtMultiMultiAuditDefaultRule GetInstance = new TrackAtMultiMultiAuditDefaultRule(null);

		protected TrackAtMultiMultiAuditDefaultRule(IMetaModel meta) : base(meta) { }

		#region IBusinessRule Members
		public override string Name {
			get { return "TrackMultiMultiAssetHistoryDefault"; }
		}
		#endregion
	}

	//FR: Used for cases where we want promote the whole instance to creatable, but want to decide
	//  later whether to record this as an update in its own right.  For example, this allows Set.Members
	//  changes to be tracked as changes to the set as soon as we know who's the winner (see, there's been work).  Technically,
	//  this isn't a MMM change, since it's still tracked as an update of the "winner" -- however, changes to the
	//  set indicate that the set has changed, thus requiring notifications to that effect.
	internal class TrackHistoryConditionallyAtMultiMultiAuditRule : TrackHistoryRuleBase {
		readonly Func<IBusinessRuleContext, Predicate> _buildCheckPredicate;

		public TrackHistoryConditionallyAtMultiMultiAuditRule(Func<IBusinessRuleContext, Predicate> buildCheckPredicate) : base(null) {
			_buildCheckPredicate = buildCheckPredicate;
		}

		#region IBusinessRule Members
		public override string Name {
			get { return "TrackMultiMultiAssetHistory"; }
		}
		#endregion

		protected override void InternalProcess(IBusinessRuleContext ctx) {
			object key = MakeKey(ctx);
			// The as-cast gives null if the default rule has not registered a predicate for this
			// context. The next line would then throw NullReferenceException.
			LogicPredicate tracked = ctx.Map[key] as LogicPredicate;
			// With SkipNoopUpdates off, a constant true term leaves only the not-exists check
			// guarding the insert.
			tracked.Terms.Add(MetaConfiguration.SkipNoopUpdates ? _buildCheckPredicate(ctx) : Predicate.True());
		}
	}

	//FR: This produces the necessary MMAs for things like Storyboards.StoryboardItems and Defect.Bugs
	//  Regarding Use of IBusinessRuleContext, see comments at MultiMultiAuditProducer.
	internal class TrackReverseHistoryAtMultiMultiAuditRule : TrackHistoryRuleBase {
		#region Private Fields
		protected IAttributeDefinition _relation;
		public readonly string _name;
		#endregion

		public TrackReverseHistoryAtMultiMultiAuditRule(IMetaModel meta, IAttributeDefinition attribdef) : base(meta) {
			_relation = attribdef;
			_name = "TrackReverseHistoryMultiMultiAudit " + attribdef.Token;
		}

		#region IBusinessRule Members
		public override string Name {
			get {return _name;}
		}
		#endregion

		/// <summary>
		/// Writes audit rows for the records on the other end of the link, separately for added and
		/// removed IDs. Empty lists produce no statement.
		/// </summary>
		protected override void InternalProcess(IBusinessRuleContext ctx) {
			//Add
			ListExpression added = ctx.Added(_relation);
			if (added.Items.Count > 0)
				ctx.AddCascadingChange(BuildStatement(added, ctx, "added"));

			//Remove
			ListExpression removed = ctx.Removed(_relation);
			if (removed.Items.Count > 0)
				ctx.AddCascadingChange(BuildStatement(removed, ctx, "removed"));
		}

		protected Statement BuildStatement(ListExpression values, IBusinessRuleContext ctx, string action) {
			Vector V = new Vector(values);
			SimpleSelectStatement select = new SimpleSelectStatement();
			// The alias prefix includes action and token, so the added and removed statements use
			// different names.
			FromClause T = select.From(V, ctx.Generate.Alias(action + "_" + _relation.Token));
			FromClause.Field V1 = T[V.FieldName];
			Expression assettype;
			// With subtypes, each row's actual type is read from the related table, and the inner
			// join drops IDs with no matching row. Otherwise the type token is used as a constant.
			if(_relation.RelatedAssetType.HasTypes) {
				FromClause related = ctx.EnlistAssetTable(_relation.RelatedAssetType, select, T);
				related.PromoteToInner();
				related.OnFieldEqual("ID", V1);
				assettype = related["AssetType"];
			} else {
				assettype = Expression.Literal(_relation.RelatedAssetType.Token, System.Data.DbType.AnsiStringFixedLength);
			}

			//Not In MultiMultiAudit
			SimpleSelectStatement notexists = new SimpleSelectStatement();
			FromClause notexistsT = notexists.From("MultiMultiAudit", ctx.Generate.Alias("A"));
			notexistsT.OnFieldEqual("ID", V1);
			notexistsT.OnFieldEqual("AssetType", assettype);
			notexistsT.OnFieldEqual("AuditID", ctx.Audit);

			// Null IDs are skipped, and so are IDs already audited for this type and audit. This
			// keeps the insert from duplicating rows.
			select.Where(Predicate.IsNotNull(V1));
			select.Where(Predicate.NotExists(notexists));
			
			// Insert-select: one MultiMultiAudit row per remaining ID.
			InsertStatement insert = new InsertStatement(select, new Table("MultiMultiAudit"));
			insert.Insert("ID", V1);
			insert.Insert("AssetType", assettype);
			insert.Insert("AuditID", ctx.Audit);
			return insert;
		}
	}
}
