/*
 * Defines named events tied to an asset type and, for attribute events, the SQL that records them.
 * Each attribute event works in two stages. Process first asks EventMayHaveOccurred, an in-memory
 * check. Only when that holds does it add a cascading change, whose IfStatement tests
 * GetEventOccuredPredicate in the database before inserting an event-log row with the audit, asset
 * type, asset id and event token. Changed events always emit the statement and let the predicate
 * decide. Added and removed events skip it when the context lists no items.
 */
using System.Data;
using ElviRa.Eventing;
using ElviRa.Relational;

namespace ElviRa.Meta.EventDefinitions
{
	/// <summary>
	/// Holds the name and asset type shared by every event; every string property below is rebuilt
	/// from these two on each read.
	/// </summary>
	internal abstract class BaseEventDefinition : IEventDefinition
	{
		readonly string        _name;
		readonly IAssetType    _assetType;

		protected BaseEventDefinition (string name, IAssetType assetType)
		{
			_name      = name;
			_assetType = assetType;
		}

		public IAssetType AssetType { get { return _assetType; } }
		public string     Name      { get { return _name;      } }
		/// <summary>
		/// Example: asset type token T and name N give the token T.N.
		/// </summary>
		public string     Token     { get { return _assetType.Token + "." + _name; } }

		/// <summary>
		/// With the same values DisplayName is EventDefinition'N'T, and ShortMessage and
		/// LongMessage each prefix that whole string.
		/// </summary>
		public string DisplayName  { get { return "EventDefinition'"   + _name + "'" + _assetType.Token; } }
		public string ShortMessage { get { return "ShortMessage'"      + DisplayName; } }
		public string LongMessage  { get { return "LongMessage'"       + DisplayName; } }

		public abstract EventDefinitionType Type { get; }
	}

	/// <summary>
	/// Event raised by running an operation; it takes its asset type from the operation, so a null
	/// operation fails in the constructor.
	/// </summary>
	internal class OperationExecutedEventDefinition : BaseEventDefinition, IOperationEventDefinition
	{
		readonly IOperation _operation;

		public OperationExecutedEventDefinition (string name, IOperation operation)
				: base (name, operation.AssetType)
		{
			_operation = operation;
		}

		public override EventDefinitionType Type { get { return EventDefinitionType.OperationExecuted; } }

		public IOperation RelevantOperation { get { return _operation; } }
	}

	internal abstract class BaseMetaEventDefinition : BaseEventDefinition, IMetaEventDefinition, IBusinessRule<IBusinessRuleContext>
	{
		readonly Expression _tokenExpr;

		protected BaseMetaEventDefinition (string name, IAssetType assetType)
				: base (name, assetType)
		{
			// Token is usable here because the base constructor has already stored the name and
			// asset type; the literal is built once and reused by every BuildEventStatement.
			_tokenExpr = Expression.Literal(Token, DbType.AnsiStringFixedLength);
		}

		public void Initialize (IMetaModel meta, string name, string initializer)
		{
			// Only the constructor configures these events; this IBusinessRule entry point always
			// throws.
			throw new System.NotSupportedException("EventDefinition is not that kind of business rule");
		}

		public void Process (IBusinessRuleContext ctx)
		{
			if (EventMayHaveOccurred(ctx))
				ctx.AddCascadingChange(BuildEventStatement(ctx));
		}

		protected abstract Predicate GetEventOccuredPredicate (IBusinessRuleContext ctx);
		protected abstract bool EventMayHaveOccurred (IBusinessRuleContext ctx);

		/// <summary>
		/// The insert is wrapped in an IfStatement, so the log row is written only when the
		/// predicate holds at execution time.
		/// </summary>
		Statement BuildEventStatement (IBusinessRuleContext ctx)
		{
			var insert = new InsertStatement(ctx.EventLog);
			insert.Insert("AuditID",   ctx.Audit);
			insert.Insert("AssetType", ctx.MainAssetType.Token);
			insert.Insert("AssetID",   ctx.ID);
			insert.Insert("EventName", _tokenExpr);
			return new IfStatement(GetEventOccuredPredicate(ctx), insert);
		}
	}

	internal abstract class BaseAttributeEventDefinition : BaseMetaEventDefinition, IAttributeEventDefinition
	{
		protected IAttributeDefinition _attribdef;

		public IAttributeDefinition RelevantAttribute { get { return _attribdef; } }

		protected BaseAttributeEventDefinition (string name, IAttributeDefinition attribDef)
				: base (name, attribDef.AssetType)
		{
			_attribdef = attribDef;
		}
	}

	internal class AttributeChangedEventDefinition : BaseAttributeEventDefinition
	{
		public AttributeChangedEventDefinition (string name, IAttributeDefinition attribDef)
				: base (name, attribDef)
		{}

		/// <summary>
		/// Always true, so the statement is always emitted and only the database comparison of
		/// original and final values decides.
		/// </summary>
		protected override bool EventMayHaveOccurred (IBusinessRuleContext ctx) { return true; }

		protected override Predicate GetEventOccuredPredicate (IBusinessRuleContext ctx)
		{
			return Predicate.IsNot(ctx.Original(_attribdef), ctx.Final(_attribdef));
		}

		public override EventDefinitionType Type { get { return EventDefinitionType.AttributeChanged; } }
	}

	internal class AttributeAddedEventDefinition : BaseAttributeEventDefinition
	{
		public AttributeAddedEventDefinition (string name, IAttributeDefinition attribDef)
				: base (name, attribDef)
		{}

		/// <summary>
		/// Skips the statement entirely when no values of the attribute were added in this change.
		/// </summary>
		protected override bool EventMayHaveOccurred (IBusinessRuleContext ctx) { return ctx.Added(_attribdef).Items.Count > 0; }

		public override EventDefinitionType Type { get { return EventDefinitionType.AttributeAdded; } }

		protected override Predicate GetEventOccuredPredicate (IBusinessRuleContext ctx)
		{
			// Reuses the same item-count test as the predicate inside the IfStatement.
			return ctx.Added(_attribdef).Items.Count > 0;
		}
	}

	internal class AttributeRemovedEventDefinition : BaseAttributeEventDefinition
	{
		public AttributeRemovedEventDefinition (string name, IAttributeDefinition attribDef)
				: base (name, attribDef)
		{}

		/// <summary>
		/// Mirrors the added case, keyed on removed values instead.
		/// </summary>
		protected override bool EventMayHaveOccurred (IBusinessRuleContext ctx) { return ctx.Removed(_attribdef).Items.Count > 0; }

		protected override Predicate GetEventOccuredPredicate (IBusinessRuleContext ctx)
		{
			return ctx.Removed(_attribdef).Items.Count > 0;
		}

		public override EventDefinitionType Type { get { return EventDefinitionType.AttributeRemoved; } }
	}
}
