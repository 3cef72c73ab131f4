/*
 * Builds a tree of SQL-style condition objects. Static factories on Predicate turn expressions and
 * plain value lists into typed predicate nodes (unary, binary, exists, find, full-text, logic,
 * ternary), and each node carries a PredicateType plus a Polarity flag, so one type stands for
 * both a test and its negation. Value-list helpers split out nulls and choose simpler shapes for
 * empty or single-item lists. Reverse flips a node's polarity. PositivelyFilteredTables reports
 * which FROM clauses a predicate needs non-null rows from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Relational
{
	/// <summary>
	/// Base node that holds a type and polarity. Subclasses add operands and override Reverse so
	/// that negation keeps them.
	/// </summary>
	public class Predicate
	{
		/// <summary>
		/// Shared constant nodes: True() and False() return these same two instances on every call
		/// rather than allocating.
		/// </summary>
		private static readonly Predicate _truepred = new Predicate(PredicateType.Constant, true);
		private static readonly Predicate _falsepred = new Predicate(PredicateType.Constant, false);

		public static Predicate True()
			{return _truepred;}
		public static Predicate False()
			{return _falsepred;}

		/// <summary>
		/// Lets a C# bool be used wherever a Predicate is expected, for example Where(true) adds
		/// the shared True() node.
		/// </summary>
		public static implicit operator Predicate(bool b)
			{return b ? True() : False();}

		/// <summary>
		/// Both operators delegate to the instance And/Or, so a &amp; b yields a LogicPredicate
		/// built through BuildLogicPredicate with its flattening.
		/// </summary>
		public static Predicate operator & (Predicate a, Predicate b)
			{return a.And(b);}
		public static Predicate operator | (Predicate a, Predicate b)
			{return a.Or(b);}

		/// <summary>
		/// A PredicateExpression is unwrapped to the predicate it holds; any other expression
		/// becomes a positive Expression-type UnaryPredicate that tests its value directly.
		/// </summary>
		public static Predicate OfExpression(Expression expr)
		{
			return expr.Type == ExpressionType.Predicate
				? ((PredicateExpression)expr).Predicate
				: new UnaryPredicate(PredicateType.Expression, expr, true);
		}
		/// <summary>
		/// Negated form of OfExpression: a wrapped predicate is reversed instead of being wrapped
		/// again.
		/// </summary>
		public static Predicate NotExpression(Expression expr)
		{
			return expr.Type == ExpressionType.Predicate
				? ((PredicateExpression)expr).Predicate.Reverse()
				: new UnaryPredicate(PredicateType.Expression, expr, false);
		}
		public static implicit operator Predicate (Expression expr)
			{return OfExpression(expr);}
		
		public static Predicate IsNull(Expression testexpr)
			{return new UnaryPredicate(PredicateType.NullCheck, testexpr, true);}
		public static Predicate IsNotNull(Expression testexpr)
			{return new UnaryPredicate(PredicateType.NullCheck, testexpr, false);}
		
		/// <summary>
		/// Equal and NotEqual share PredicateType.Equal and differ only in polarity; the other
		/// comparisons below follow the same scheme.
		/// </summary>
		public static Predicate Equal(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.Equal, expr1, expr2, true);}
		public static Predicate NotEqual(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.Equal, expr1, expr2, false);}
		public static Predicate LessThan(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.LessThan, expr1, expr2, true);}
		/// <summary>
		/// Greater-or-equal is encoded as LessThan with false polarity, i.e. NOT (a &lt; b).
		/// </summary>
		public static Predicate GreaterOrEqual(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.LessThan, expr1, expr2, false);}
		public static Predicate LessOrEqual(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.LessOrEqual, expr1, expr2, true);}
		/// <summary>
		/// Greater-than is encoded as LessOrEqual with false polarity, i.e. NOT (a &lt;= b).
		/// </summary>
		public static Predicate GreaterThan(Expression expr1, Expression expr2)
			{return new BinaryOperatorPredicate(PredicateType.LessOrEqual, expr1, expr2, false);}
		public static Predicate FullText(FromClause.Field expr1, string pattern)
			{return new FullTextPredicate(expr1, pattern, true);}
		/// <summary>
		/// The last two FindPredicate arguments are polarity and case-insensitivity; only
		/// ContainsIgnoringCase passes true for the second.
		/// </summary>
		public static Predicate Contains(Expression expr1, string pattern)
			{return new FindPredicate(FindPredicate.FindMode.Contains, expr1, pattern, true, false);}
		public static Predicate ContainsIgnoringCase(Expression expr1, string pattern)
			{return new FindPredicate(FindPredicate.FindMode.Contains, expr1, pattern, true, true);}
		public static Predicate StartsWith(Expression expr1, string pattern)
			{return new FindPredicate(FindPredicate.FindMode.StartsWith, expr1, pattern, true, false);}

		public static Predicate In(Expression expr, ListExpression list)
			{return new BinaryOperatorPredicate(PredicateType.In, expr, list, true);}
		public static Predicate NotIn(Expression expr, ListExpression list)
			{return new BinaryOperatorPredicate(PredicateType.In, expr, list, false);}
		public static Predicate In(Expression expr, SubqueryExpression subquery)
			{return new BinaryOperatorPredicate(PredicateType.In, expr, subquery, true);}
		public static Predicate NotIn(Expression expr, SubqueryExpression subquery)
			{return new BinaryOperatorPredicate(PredicateType.In, expr, subquery, false);}

		public static Predicate Exists(SimpleSelectStatement select)
			{return new ExistsPredicate(select, true);}
		/// <summary>
		/// Takes the select statement out of the subquery so both overloads build the same
		/// ExistsPredicate.
		/// </summary>
		public static Predicate Exists(SubqueryExpression subquery)
			{return new ExistsPredicate(subquery.SelectStatement, true);}
		public static Predicate NotExists(SimpleSelectStatement select)
			{return new ExistsPredicate(select, false);}
		public static Predicate NotExists(SubqueryExpression subquery)
			{return new ExistsPredicate(subquery.SelectStatement, false);}

		/// <summary>
		/// A null or empty term list gives an empty And node, which callers such as SelectStatement
		/// fill later through Terms.
		/// </summary>
		public static LogicPredicate And(IEnumerable<Predicate> terms = null) 
			{return BuildLogicPredicate(PredicateType.And, true, terms);}
		public static LogicPredicate And(params Predicate[] terms)
			{return And((IEnumerable<Predicate>)terms);}

		public static LogicPredicate NotAnd(IEnumerable<Predicate> terms = null)
			{return BuildLogicPredicate(PredicateType.And, false, terms);}
		public static LogicPredicate NotAnd(params Predicate[] terms)
			{return NotAnd((IEnumerable<Predicate>)terms);}

		public static LogicPredicate Or(IEnumerable<Predicate> terms = null)
			{return BuildLogicPredicate(PredicateType.Or, true, terms);}
		public static LogicPredicate Or(params Predicate[] terms)
			{return Or((IEnumerable<Predicate>)terms);}

		public static LogicPredicate NotOr(IEnumerable<Predicate> terms = null)
			{return BuildLogicPredicate(PredicateType.Or, false, terms);}
		public static LogicPredicate NotOr(params Predicate[] terms)
			{return NotOr((IEnumerable<Predicate>)terms);}

		/// <summary>
		/// Each bit test and its opposite share one type: AnyBitsClear is NOT AllBitsSet, and
		/// AnyBitsSet is NOT AllBitsClear.
		/// </summary>
		public static Predicate AllBitsSet(Expression value, Expression mask)
			{return new BinaryOperatorPredicate(PredicateType.BitsSet, value, mask, true);}
		public static Predicate AnyBitsClear(Expression value, Expression mask)
			{return new BinaryOperatorPredicate(PredicateType.BitsSet, value, mask, false);}
		public static Predicate AllBitsClear(Expression value, Expression mask)
			{return new BinaryOperatorPredicate(PredicateType.BitsClear, value, mask, true);}
		public static Predicate AnyBitsSet(Expression value, Expression mask)
			{return new BinaryOperatorPredicate(PredicateType.BitsClear, value, mask, false);}

		/// <summary>
		/// Builds a membership test from raw values. Values that Infer turns into a Null expression
		/// are pulled out of the list and handled with IsNull, because a NULL list item never
		/// matches.
		/// </summary>
		public static Predicate In(Expression expr, IEnumerable values)
		{
			var listExpr = Expression.List();
			var includeNull = false;
			foreach (var value in values)
			{
				var valueExpr = Expression.Infer(value);
				if (valueExpr.Type == ExpressionType.Null)
					includeNull = true;
				else
					listExpr.Add(valueExpr);
			}
			// At least one non-null value was given. A predicate-typed expr with two values is
			// treated as covering both boolean values, so the test is always true.
			if (listExpr.Items.Count > 0)
			{
				// Special case for booleans -- (true, false) always works
				if (expr.Type == ExpressionType.Predicate && listExpr.Items.Count == 2)
					return True();

				// Example: values [5, null] gives a one-item list, so Equal(expr, 5), which is
				// then combined as Or(Equal(expr, 5), IsNull(expr)).
				var listPred = listExpr.Items.Count == 1
					? Predicate.Equal(expr, listExpr[0])
					: Predicate.In(expr, listExpr);
				return includeNull
					? Predicate.Or(listPred, Predicate.IsNull(expr))
					: listPred;
			}
			// No non-null values: an all-null list tests IS NULL, and an empty list matches
			// nothing.
			return includeNull
				? Predicate.IsNull(expr)
				: Predicate.False();
		}
		/// <summary>
		/// Negated membership, built from the same null-splitting pass as In.
		/// </summary>
		public static Predicate NotIn(Expression expr, IEnumerable values)
		{
			var listExpr = Expression.List();
			var includeNull = false;
			foreach (var value in values)
			{
				var valueExpr = Expression.Infer(value);
				if (valueExpr.Type == ExpressionType.Null)
					includeNull = true;
				else
					listExpr.Add(valueExpr);
			}
			if (listExpr.Items.Count > 0)
			{
				// Special case for booleans -- (not true, not false) never works
				if (expr.Type == ExpressionType.Predicate && listExpr.Items.Count == 2)
					return False();

				var listPred = listExpr.Items.Count == 1
					? Predicate.NotEqual(expr, listExpr[0])
					: Predicate.NotIn(expr, listExpr);
				return includeNull
					? listPred
					: Predicate.Or(listPred, Predicate.IsNull(expr));
			}
			// Empty cases: a list holding only nulls yields IS NOT NULL, and an empty list
			// excludes nothing, so it yields True.
			return includeNull
				? Predicate.IsNotNull(expr)
				: Predicate.True();
		}

		public static Predicate Is(Expression expr1, Expression expr2)
		{
			// SQL NULL doesn't play by the normal rules; convert 'is' to this
			// to make it a bit more palatable.  This means that a false is not
			// sufficient to prove a true for any 'is' predicate other than 'is
			// null', so LINQ code that needs predicate splitting should probably
			// just use these interfaces directly.
			if (expr2.Equals(Expression.Null()))
				return Predicate.IsNull(expr1);
			// List and subquery right-hand sides turn 'is' into set membership.
			if (expr2 is ListExpression)
				return Predicate.In(expr1, (ListExpression)expr2);
			if (expr2 is SubqueryExpression)
				return Predicate.In(expr1, (SubqueryExpression)expr2);

			// This one just saves us a little trouble below
			if (expr2 is LiteralExpression)
				return Predicate.And(IsNotNull(expr1), Predicate.Equal(expr1, expr2));

			// General case: equal, or both sides null. Example: with both a and b NULL the Equal
			// term is not true, but And(IsNull(a), IsNull(b)) is.
			return Predicate.Or(
				Predicate.Equal(expr1, expr2),
				Predicate.And(Predicate.IsNull(expr1), Predicate.IsNull(expr2)));
		}
		/// <summary>
		/// Mirror of Is, with the null cases spelled out so that a NULL on only one side counts as
		/// different.
		/// </summary>
		public static Predicate IsNot(Expression expr1, Expression expr2)
		{
			// SQL NULL doesn't play by the normal rules; convert 'is not' to
			// something supported by the database.  This means that a false is
			// not sufficient to prove a true for any 'is not' predicate other
			// than 'is not null', so LINQ code that needs predicate splitting
			// should probably just use these interfaces directly.
			if (expr2.Equals(Expression.Null()))
				return Predicate.IsNotNull(expr1);
			if (expr2 is ListExpression)
				return Predicate.NotIn(expr1, (ListExpression)expr2);
			if (expr2 is SubqueryExpression)
				return Predicate.NotIn(expr1, (SubqueryExpression)expr2);

			// This one just saves us a little trouble below
			if (expr2 is LiteralExpression)
				return Predicate.Or(IsNull(expr1), Predicate.NotEqual(expr1, expr2));

			// True when the values differ, or when exactly one side is NULL, since NotEqual alone
			// is not true there.
			return Predicate.Or(
				Predicate.NotEqual(expr1, expr2),
				Predicate.And(IsNotNull(expr1), Predicate.IsNull(expr2)),
				Predicate.And(IsNull(expr1), Predicate.IsNotNull(expr2)));
		}

		/// <summary>
		/// These overloads compare expr against each value and succeed if any comparison does;
		/// greater-than forms use the reversed-polarity encoding described above.
		/// </summary>
		public static Predicate LessThan(Expression expr, IEnumerable values)
			{return MultivalueInequality(PredicateType.LessThan, true, expr, values);}
		public static Predicate LessOrEqual(Expression expr, IEnumerable values)
			{return MultivalueInequality(PredicateType.LessOrEqual, true, expr, values);}
		public static Predicate GreaterThan(Expression expr, IEnumerable values)
			{return MultivalueInequality(PredicateType.LessOrEqual, false, expr, values);}
		public static Predicate GreaterOrEqual(Expression expr, IEnumerable values)
			{return MultivalueInequality(PredicateType.LessThan, false, expr, values);}

		/// <summary>
		/// Builds an Or of a full-text match over the non-null values plus an IS NULL test when the
		/// input contains DB.Null.
		/// </summary>
		public static Predicate FullText(FromClause.Field field, IEnumerable values, bool polarity)
		{
			// If there's no polarity, then negating the statement (by implementing
			// NOT(ParamA | ParamB) as ~ParamA & ~ParamB) will fail to find any match.
			// Could use < for non-wildcard fields, but doesn't seem worth it.
			var enumerable = from object value in values.Cast<object>() where value != DB.Null select value;
			var predicates = new List<Predicate>();
			// Values longer than two characters get a trailing '*'. Example: ["abc", "ab"] becomes
			// "abc* OR ab" after the Join below.
			var s = (from string value in enumerable select value.Length > 2 ? value + "*" : value).ToList();
			if (s.Count() > 0)
			{
				var criteria = s.Join(" OR ");
				predicates.Add(new FullTextPredicate(field, criteria, polarity));
			}
			// Checks the unfiltered input again, because the nulls were dropped from the
			// enumerable above.
			if (values.Cast<object>().Any(value => { return value == DB.Null; }))
				predicates.Add(Predicate.IsNull(field));
			return Predicate.Or(predicates);
		}

		/// <summary>
		/// Shared helper for the multi-value comparisons: any null value, or an empty list, gives
		/// False.
		/// </summary>
		private static Predicate MultivalueInequality(PredicateType type, bool polarity, Expression expr, IEnumerable values)
		{
			var listExpr = Expression.List();
			var includeNull = false;
			foreach (var value in values)
			{
				var valueExpr = Expression.Infer(value);
				if (valueExpr.Type == ExpressionType.Null)
					includeNull = true;
				else
					listExpr.Add(valueExpr);
			}
			// Example: LessThan(x, [3, 7]) gives Or(x < 3, x < 7).
			if (!includeNull && listExpr.Items.Count > 0)
			{
				var pred = Predicate.Or();
				foreach (var item in listExpr.Items)
					pred.Terms.Add(new BinaryOperatorPredicate(type, expr, item, polarity));
				return pred;
			}
			return False();
		}

		/// <summary>
		/// Tests a predicate's three-valued outcome against a set of true, false and DBNull values.
		/// </summary>
		public static Predicate BooleanIs(Predicate pred, IEnumerable values)
		{
			return GetTernaryPredicate(pred, GetTernaryValues(values));
		}
		public static Predicate BooleanIsNot(Predicate pred, IEnumerable values)
		{
			// Complementing the 3-bit mask selects the outcomes not listed. Example: {true} is 1,
			// so ~1 & 7 is 6, which means false or null.
			return GetTernaryPredicate(pred, ~GetTernaryValues(values) & 7);
		}
		/// <summary>
		/// Encodes the values as a bit mask: 1 for true, 2 for false, 4 for DBNull.Value.
		/// Duplicates set the same bit again, and any other value throws.
		/// </summary>
		private static int GetTernaryValues(IEnumerable values)
		{
			int tmp = 0;
			foreach (var value in values)
			{
				if (value == DBNull.Value)
					tmp |= 4;
				else if (value is bool)
					tmp |= (bool)value ? 1 : 2;
				else
					throw new ArgumentOutOfRangeException("values", value, "Must be true, false, or DB.Null");
			}
			return tmp;
		}
		/// <summary>
		/// Maps each of the eight masks to the cheapest form: plain or reversed pred for a single
		/// boolean outcome, TernaryPredicate for outcomes that involve NULL, and the constants for
		/// none or all. Any other value throws.
		/// </summary>
		private static Predicate GetTernaryPredicate(Predicate pred, int x)
		{
			switch (x)
			{
				// None
				case 0: return False();
				// Only true
				case 1: return pred;
				// Only false
				case 2: return pred.Reverse();
				// True or false, i.e. not null
				case 3: return new TernaryPredicate(PredicateType.IsTrueOrFalse, pred, true);
				// Only null
				case 4: return new TernaryPredicate(PredicateType.IsTrueOrFalse, pred, false);
				// True or null, i.e. not false
				case 5: return new TernaryPredicate(PredicateType.IsFalse, pred, false);
				// False or null, i.e. not true
				case 6: return new TernaryPredicate(PredicateType.IsTrue, pred, false);
				// All
				case 7: return True();
				default: throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Polarity false means the node is the negation of its Type.
		/// </summary>
		public readonly PredicateType Type;
		public readonly bool Polarity;
		protected Predicate(PredicateType type, bool polarity) {Type = type; Polarity = polarity;}
		/// <summary>
		/// Only the type and polarity are copied. Every subclass shown overrides this so that its
		/// operands are kept.
		/// </summary>
		public virtual Predicate Reverse()
			{return new Predicate(Type, !Polarity);}

		// Combination mutators
		public LogicPredicate And(Predicate b)
			{return And(this, b);}
		public LogicPredicate Or(Predicate b)
			{return Or(this, b);}

		/// <summary>
		/// Collects terms into a new logic node. A positive nested node of the same type has its
		/// terms copied in instead of being nested, so Or(Or(a, b), c) holds a, b and c. Negated
		/// nodes stay nested because they are not the same operation.
		/// </summary>
		private static LogicPredicate BuildLogicPredicate(PredicateType predicateType, bool polarity, IEnumerable<Predicate> terms)
		{
			var pred = new LogicPredicate(predicateType, polarity);
			if (terms != null)
			{
				foreach (Predicate p in terms)
				{
					// Flattens nested non-negated terms of the same type; for example, And(And(a,
					// b), c) holds a, b and c directly.
					if (p.Type == predicateType && p.Polarity)
						pred.Terms.AddRange(((LogicPredicate)p).Terms);
					else
						pred.Terms.Add(p);
				}
			}
			return pred;
		}

		/// <summary>
		/// The base case reports no tables; the subclasses below override this.
		/// </summary>
		public virtual IEnumerable<FromClause> PositivelyFilteredTables() {yield break;}
	}

	/// <summary>
	/// One-operand test used for IS NULL, IS NOT NULL and bare expression checks.
	/// </summary>
	public class UnaryPredicate : Predicate
	{
		public readonly Expression Expression;
		internal UnaryPredicate(PredicateType type, Expression testexpr, bool polarity) : base(type, polarity) {Expression = testexpr;}
		public override Predicate Reverse()
			{return new UnaryPredicate(Type, Expression, !Polarity);}

		public override IEnumerable<FromClause> PositivelyFilteredTables()
		{
			// Only IS NOT NULL on a table field reports that field's FROM clause.
			if (Type == PredicateType.NullCheck && !Polarity)
				if (Expression is FromClause.Field)
					yield return ((FromClause.Field)Expression).From;
		}
	}
	public class ExistsPredicate : Predicate
	{
		public readonly SimpleSelectStatement SelectStatement;
		internal ExistsPredicate(SimpleSelectStatement statement, bool polarity) : base(PredicateType.Exists, polarity) {SelectStatement = statement;}
		public override Predicate Reverse()
			{return new ExistsPredicate(SelectStatement, !Polarity);}
	}
	/// <summary>
	/// Two-operand comparison; the second operand can also be a list or subquery for In.
	/// </summary>
	public class BinaryOperatorPredicate : Predicate
	{
		public readonly Expression Expression1;
		public readonly Expression Expression2;
		internal BinaryOperatorPredicate(PredicateType type, Expression expr1, Expression expr2, bool polarity) : base(type, polarity) {Expression1 = expr1; Expression2 = expr2;}
		public override Predicate Reverse()
			{return new BinaryOperatorPredicate(Type, Expression1, Expression2, !Polarity);}

		public override IEnumerable<FromClause> PositivelyFilteredTables()
		{
			// Reports the FROM clause of the first operand that is a table field, checking
			// Expression1 first, whatever the polarity or type.
			var fieldExpr = (Expression1 as FromClause.Field) ?? (Expression2 as FromClause.Field);
			if (fieldExpr != null)
				yield return fieldExpr.From;
		}
	}
	/// <summary>
	/// String search on an expression with a mode, a pattern and a case-sensitivity flag.
	/// </summary>
	public class FindPredicate : Predicate
	{
		public enum FindMode {Exact, Contains, StartsWith}
		public readonly FindMode Mode;
		public readonly Expression Expression;
		public readonly string Pattern;
		public readonly bool IgnoreCase;
		internal FindPredicate(FindMode mode, Expression expr, string pattern, bool polarity, bool ci) : base(PredicateType.Find, polarity)
			{Mode = mode; Expression = expr; Pattern = pattern; IgnoreCase = ci;}
		public override Predicate Reverse()
			{return new FindPredicate(Mode, Expression, Pattern, !Polarity, IgnoreCase);}
	}
	public class FullTextPredicate : Predicate
	{
		public readonly FromClause.Field Field;
		public readonly string Pattern;
		public FullTextPredicate(FromClause.Field field, string pattern, bool polarity) : base(PredicateType.FullText, polarity) {Field = field; Pattern = pattern;}
		public override Predicate Reverse()
			{return new FullTextPredicate(Field, Pattern, !Polarity);}
	}
	/// <summary>
	/// And/Or node over a mutable term collection.
	/// </summary>
	public class LogicPredicate : Predicate
	{
		public readonly PredicateCollection Terms;
		internal LogicPredicate(PredicateType type, bool polarity) : this(type, new PredicateCollection(), polarity) {}
		private LogicPredicate(PredicateType type, PredicateCollection terms, bool polarity) : base(type, polarity) {Terms = terms;}
		/// <summary>
		/// The reversed node shares the same Terms collection, so terms added to either one also
		/// appear in the other.
		/// </summary>
		public override Predicate Reverse()
			{return new LogicPredicate(Type, Terms, !Polarity);}

		/// <summary>
		/// For a positive And, every term must hold, so the tables from all terms are combined with
		/// UnionAll. For Or, only tables that every term reports are kept, through IntersectAll.
		/// Negated nodes fall back to the base case and report none.
		/// </summary>
		public override IEnumerable<FromClause> PositivelyFilteredTables()
		{
			if (Polarity)
			{
				var enumerables = (from term in Terms select term.PositivelyFilteredTables()).ToList();
				if (Type == PredicateType.And)
					return enumerables.UnionAll();
				if (Type == PredicateType.Or)
					return enumerables.IntersectAll();
			}
			return base.PositivelyFilteredTables();
		}
	}
	/// <summary>
	/// Wraps a predicate for the IsTrueOrFalse, IsTrue and IsFalse checks that GetTernaryPredicate
	/// builds.
	/// </summary>
	public class TernaryPredicate : Predicate
	{
		public readonly Predicate InnerPredicate;
		internal TernaryPredicate(PredicateType type, Predicate inner, bool polarity) : base(type, polarity)
			{InnerPredicate = inner;}
		public override Predicate Reverse()
			{return new TernaryPredicate(Type, InnerPredicate, !Polarity);}
	}
}
