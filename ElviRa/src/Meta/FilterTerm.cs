namespace ElviRa.Meta
{
	using System;
	using ElviRa.Data;
	using ElviRa;
	using ElviRa.Relational;
	using System.Collections;

	internal abstract class FilterTerm
	{
		public abstract FilterTerm Clone();

		// This builder is used when the filter applies directly to a query's main selection
		public abstract Predicate BuildPredicate(SelectBuilder builder);

		// This builder is used when the filter applies to a table joined for the query's main selection
		// relatedtable is the FromClauseWrapper where the predicate should be applied. 
		// Should use funcs that only join the main table to do so, or bad things will happen.
		public abstract Predicate BuildPredicate(
			SelectStatement select, FromClauseWrapper relatedtable, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity);

		/// <summary>
		/// True when the predicate depends on the identity of the asset being filtered.
		/// </summary>
		public abstract bool UsesAssetIdentity { get; }

		public abstract bool ReversesPolarity(IDictionary context);
	}

	/// <summary>
	/// Plain list alias for filter terms.
	/// </summary>
	internal class FilterTermCollection : System.Collections.Generic.List<FilterTerm>
	{
	}

	internal class AttributeFilterTerm : FilterTerm
	{
		public readonly bool Polarity;
		public readonly AttributeDefinition Definition;
		public readonly OpType OpType;
		protected readonly object _value;

		public AttributeFilterTerm(OpType op, bool polarity, AttributeDefinition attribdef, object value)
		{
			OpType = op;
			Definition = attribdef;
			Polarity = polarity;
			_value = value;
		}

		protected AttributeFilterTerm(AttributeFilterTerm original)
		{
			OpType = original.OpType;
			Polarity = original.Polarity;
			Definition = original.Definition;
			_value = original._value;
		}

		public override FilterTerm Clone()
		{
			return new AttributeFilterTerm(this);
		}

		public override Predicate BuildPredicate(SelectBuilder builder)
		{
			AttributeDefinition ad = Definition;
			// Polarity may be flipped by the filter context in subclasses; the base class never
			// flips it.
			bool p = ReversesPolarity(builder.FilterContext) ? ! Polarity : Polarity;
			Object value = GetValue(builder.FilterContext, builder.SelectionMain.AssetIdentity);
			// Normalization may swap the attribute; a false result or a skipped value yields a
			// null predicate, meaning no condition.
			if (builder.NormalizeQueryAttribute(ref ad) && ShouldApplyFilter(value))
			{
				return ad.BuildPredicate(OpType, p, value, builder.SelectionStatement, builder.SelectionMain);
			}
			return null;
		}

		public override Predicate BuildPredicate(SelectStatement select, FromClauseWrapper relatedtable, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			// The filter context travels in the map under "_FilterContext"; without it, subclasses
			// receive null.
			IDictionary filterContext = (IDictionary) map["_FilterContext"];
		    Object value = GetValue(filterContext, assetIdentity);
			bool p = ReversesPolarity(filterContext) ? ! Polarity : Polarity;
			return ShouldApplyFilter(value) ? Definition.BuildPredicate(OpType, p, value, select, relatedtable, map, generate, instigator, momentslice, assetIdentity) : null;
		}

		public override bool UsesAssetIdentity
		{
			get { return false; }
		}

		public override bool ReversesPolarity(IDictionary context)
		{
			return false;
		}

		protected virtual Object GetValue(IDictionary context, Expression assetIdentity)
		{
			return _value;
		}

		protected virtual bool ShouldApplyFilter(object value)
		{
			return true;
		}
	}
}
