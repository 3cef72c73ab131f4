/*
 * Builds expression trees that describe SQL-like scalar values, and offers factories and C#
 * operators for creating them. Static factories and implicit conversions turn CLR values into
 * LiteralExpression nodes tagged with a DbType, and hand out shared singleton nodes for NULL, -1,
 * 0, 1, count-all, row count and a minimum DateTime2. Arithmetic operators build
 * ArithmeticExpression nodes, while comparison operators and helper methods delegate to Predicate,
 * so a C# expression such as a + 1 < b yields a Predicate tree. Each subclass stores its operands
 * in public fields and prints itself through ToString as its Type followed by its parts in
 * parentheses. ListExpression flattens nested lists as items are added and keeps a running common
 * item type.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace ElviRa.Relational
{
	/// <summary>
	/// This is the base node of every expression tree. Type tells which subclass and which
	/// operation a node is.
	/// </summary>
	public class Expression
	{
		#region Static Factory

		/// <summary>
		/// A plain base-class node of type Null, so its DbType is Object and it has no operands.
		/// </summary>
		private static readonly Expression _nullexpr = new Expression(ExpressionType.Null);
		/// <summary>
		/// These shared constants are marked non-parameterizable. Because they are shared
		/// instances, callers must not change them.
		/// </summary>
		private static readonly Expression _negoneexpr = new LiteralExpression(DbType.Int32, -1).DoNotParameterize();
		/// <summary>
		/// Null(), Zero() and the other accessors below return these same instances every call, so
		/// two calls give reference-equal nodes.
		/// </summary>
		private static readonly Expression _zeroexpr = new LiteralExpression(DbType.Int32, 0).DoNotParameterize();
		private static readonly Expression _oneexpr = new LiteralExpression(DbType.Int32, 1).DoNotParameterize();
		/// <summary>
		/// Static field initializers run in textual order, so _oneexpr must stay above this line;
		/// moved below it, One() would still return null here and the shared count node would wrap
		/// a null operand.
		/// </summary>
		private static readonly Expression _countexpr = new UnaryExpression(ExpressionType.Count, One());
		/// <summary>
		/// A bare node with no operands, shared like the others.
		/// </summary>
		private static readonly Expression _rowcountexpr = new Expression(ExpressionType.RowCount);
		/// <summary>
		/// This casts an empty fixed-length ANSI literal to DateTime2, marked as not to be
		/// parameterized. It is shared like the constants above.
		/// </summary>
		private static readonly Expression _minDateTime2 = new CastExpression(new LiteralExpression(DbType.AnsiStringFixedLength, "").DoNotParameterize(), DbType.DateTime2);

		#region Inference

		///<summary>
		///Infers the type of expression that a passed value should 
		///be created as based on its runtime type
		///</summary>
		///<param name="value">The value to infer an expression for</param>
		///<returns></returns>
		public static Expression Infer(object value) 
		{
			// Order matters here: Expression and Predicate are tested before IEnumerable. String
			// and byte[] are also tested first, because both are IEnumerable and would otherwise
			// become lists.
			if(value is Expression) 
			{
				// The same instance comes back, with no copy and no wrapping.
				return (Expression)value;
			} 
			else if(value is Predicate) 
			{
				return OfPredicate((Predicate)value);
			} 
			else if(value == DBNull.Value) 
			{
                // DBNull.Value is a singleton, so a reference comparison is enough here.
                return Null();
			} 
			else if(value is string) 
			{
				// Strings longer than 4000 characters become DbType.String, and shorter ones
				// StringFixedLength. Example: a 4001-character string is String.
				return Literal(value, ((string)value).Length > 4000 ? DbType.String : DbType.StringFixedLength);
			} 
			else if(value is byte[]) 
			{
				// Unlike strings, binary values get no length-based choice of type.
				return Literal(value, DbType.Binary);
			} 
			else if(value is IEnumerable) 
			{
                //generate an IN expression
				return List((IEnumerable)value);
			} 
			else if(value is bool) 
			{
				return Literal(value, DbType.Boolean);
			} 
			else if(value is DateTime) 
			{
				// Maps to DbType.DateTime; DateTime2 literals come only from DateTime2() or
				// MinDateTime2().
				return Literal(value, DbType.DateTime);
			} 
			else if(value is Guid) 
			{
				return Literal(value, DbType.Guid);
			} 
			else if(value is Rank) 
			{
				// Rank values are stored as their Int32 value.
				return Literal((int)(Rank)value, DbType.Int32);
			} 
			else if(value is byte) 
			{
				return Literal(value, DbType.Byte);
			} 
			else if(value is short) 
			{
				return Literal(value, DbType.Int16);
			} 
			else if(value is int) 
			{
				// Unlike the implicit int conversion, this always makes a new parameterizable
				// literal, so Infer(1) is not the shared One() node.
				return Literal(value, DbType.Int32);
			} 
			else if(value is long) 
			{
				return Literal(value, DbType.Int64);
			} 
			else if(value is sbyte) 
			{
				return Literal(value, DbType.SByte);
			} 
			else if(value is ushort) 
			{
				return Literal(value, DbType.UInt16);
			} 
			else if(value is uint) 
			{
				return Literal(value, DbType.UInt32);
			} 
			else if(value is ulong) 
			{
				return Literal(value, DbType.UInt64);
			} 
			else if(value is float) 
			{
				return Literal(value, DbType.Single);
			} 
			else if(value is double) 
			{
				return Literal(value, DbType.Double);
			} 
			else if(value is decimal) 
			{
				return Literal(value, DbType.Decimal);
			} 
			else 
			{
                // Null (which is not DBNull) and any unlisted type end up here and throw.
                throw new ArgumentTypeException(value);
			}
		}

		#endregion


		public static Expression Null()
		{
			// Returns the shared node, so callers must not mutate it.
			return _nullexpr;
		}

        public static Expression NegativeOne()
        {
            return _negoneexpr;
        }

		public static Expression Zero()
		{
			return _zeroexpr;
		}

		public static Expression One()
		{
			return _oneexpr;
		}

		public static Expression MinDateTime2() {
			return _minDateTime2;
		}

		public static LiteralExpression Literal(object value, DbType dbtype)
		{
			// Each call makes a new literal whose ParameterizationForbidden starts false.
			return new LiteralExpression(dbtype, value);
		}

		public static LiteralExpression Ansi(string value) 
		{
			// Unlike the Unicode cut of 4000, ANSI text switches to the variable-length type only
			// past 8000 characters. A null value throws here.
			return Literal(value, value.Length > 8000 ? DbType.AnsiString : DbType.AnsiStringFixedLength);
		}

		public static LiteralExpression DateTime2(DateTime value) 
		{
			// Wraps the value without checking its range or kind.
			return Literal(value, DbType.DateTime2);
		}

		/// <summary>
		/// Constant predicates fold to 1 or 0. A positive expression predicate unwraps to its inner
		/// expression. Anything else is wrapped as a boolean expression.
		/// </summary>
		public static Expression OfPredicate(Predicate pred) 
		{
			if(pred.Type == PredicateType.Constant) 
			{
				// Example: a constant predicate with Polarity false folds to the shared Zero()
				// node, not a wrapped predicate.
				return pred.Polarity ? One() : Zero();
			}
			if(pred.Type == PredicateType.Expression && pred.Polarity) 
			{
				// The cast assumes every Expression-type predicate is a UnaryPredicate; any other
				// class with that type would throw InvalidCastException here.
				return ((UnaryPredicate)pred).Expression;
			}
			// Negative expression predicates and every other predicate kind end up here.
			return new PredicateExpression(pred);
		}

		public static IfNullExpression IfNull(Expression testexpr, Expression replacementexpr)
		{
			return new IfNullExpression(testexpr, replacementexpr);
		}

		public static NullIfExpression NullIf(Expression leftexpr, Expression rightexpr)
		{
			return new NullIfExpression(leftexpr, rightexpr);
		}

		public static ListExpression List() 
		{
			// An empty list reports DbType Object and IsAllLiterals true until items are added.
			return new ListExpression(ExpressionType.List);
		}

		public static ListExpression List(params Expression[] exprs) 
		{
			ListExpression list = new ListExpression(ExpressionType.List);
			foreach(Expression item in exprs) 
			{
				// Goes through ListExpression.Add, so a ListExpression argument is spliced in item
				// by item, and a null item throws when Add reads its Type.
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Each item goes through Infer, so a nested enumerable is flattened by ListExpression.Add.
		/// A null item throws.
		/// </summary>
		public static ListExpression List(IEnumerable values) 
		{
			ListExpression list = new ListExpression(ExpressionType.List);
			foreach(object item in values) 
			{
				list.Add(Infer(item));
			}
			return list;
		}

		public static SwitchExpression Switch(Expression testexpr, Expression defaultexpr) 
		{
			// Clauses are added afterwards with SwitchExpression.Add.
			return new SwitchExpression(testexpr, defaultexpr);
		}

		public static CaseExpression Case(Expression defaultexpr) 
		{
			// Clauses are added afterwards with CaseExpression.Add, each pairing a Predicate with
			// a result.
			return new CaseExpression(defaultexpr);
		}

		public static SubqueryExpression Subquery(SimpleSelectStatement subquery) 
		{
			return new SubqueryExpression(subquery);
		}

		public static FunctionExpression Function(string name, params Expression[] args) 
		{
			// The arguments are copied into the node's own ExpressionCollection at construction.
			return new FunctionExpression(name, args);
		}

		public static ArithmeticExpression Addition(Expression expr1, Expression expr2) 
		{
			// Also reached through the + operator. No folding is done, so 1 + 1 stays an Addition
			// node over two shared One() literals.
			return new ArithmeticExpression(ExpressionType.Addition, expr1, expr2);
		}

		public static ArithmeticExpression Subtraction(Expression expr1, Expression expr2) 
		{
			return new ArithmeticExpression(ExpressionType.Subtraction, expr1, expr2);
		}

		public static ArithmeticExpression Multiplication(Expression expr1, Expression expr2) 
		{
			return new ArithmeticExpression(ExpressionType.Multiplication, expr1, expr2);
		}

		public static ArithmeticExpression Division(Expression expr1, Expression expr2) 
		{
			return new ArithmeticExpression(ExpressionType.Division, expr1, expr2);
		}

		public static ArithmeticExpression Modulo(Expression expr1, Expression expr2) 
		{
			return new ArithmeticExpression(ExpressionType.Modulo, expr1, expr2);
		}

        public static ArithmeticExpression BitwiseAnd(Expression expr1, Expression expr2)
        {
            // Bitwise forms reuse ArithmeticExpression and differ only in Type.
            return new ArithmeticExpression(ExpressionType.BitwiseAnd, expr1, expr2);
        }

        public static ArithmeticExpression BitwiseOr(Expression expr1, Expression expr2)
        {
            return new ArithmeticExpression(ExpressionType.BitwiseOr, expr1, expr2);
        }

        public static UnaryExpression BitwiseNot(Expression expr)
        {
            return new UnaryExpression(ExpressionType.BitwiseNot, expr);
        }

		public static CastExpression Cast(Expression expr, DbType type) 
		{
			return new CastExpression(expr, type);
		}

		public static ListExpression Concatenation() 
		{
			// Same node class as List(), told apart only by Type, so nested concatenations are
			// flattened by Add just as lists are.
			return new ListExpression(ExpressionType.Concatenation);
		}

		public static ListExpression Concatenation(params Expression[] exprs) 
		{
			ListExpression list = new ListExpression(ExpressionType.Concatenation);
			foreach(Expression item in exprs) 
			{
				list.Add(item);
			}
			return list;
		}

		public static ListExpression Concatenation(IEnumerable values) 
		{
			ListExpression list = new ListExpression(ExpressionType.Concatenation);
			foreach(object item in values) 
			{
				// Each value passes through Infer, so strings, numbers and nested enumerables are
				// typed and flattened as in List(IEnumerable).
				list.Add(Infer(item));
			}
			return list;
		}

		// for count all
		public static Expression Count() 
		{
			// Because the node is shared, any write to its public InnerExpression field would be
			// seen by every caller of Count().
			return _countexpr;
		}

        public static Expression RowCount()
        {
            return _rowcountexpr;
        }

		// for count of something, nulls are not counted
		public static Expression Count(Expression inner) 
		{
			// A new node each call, unlike the shared count-all node.
			return new UnaryExpression(ExpressionType.Count, inner);
		}

		public static UnaryExpression Sum(Expression summand)
		{
			return new UnaryExpression(ExpressionType.Sum, summand);
		}

		public static UnaryExpression Max(Expression inner) 
		{
			return new UnaryExpression(ExpressionType.Max, inner);
		}

		public static UnaryExpression Min(Expression inner) 
		{
			return new UnaryExpression(ExpressionType.Min, inner);
		}

		public static DateDiffExpression DateDiff(DatePart datepart, Expression begindate, Expression enddate) 
		{
			return new DateDiffExpression(datepart, begindate, enddate);
		}
        public static DateAddExpression DateAdd(DatePart datepart, Expression number, Expression date)
        {
            // The arguments go to the constructor in the same order, number before date.
            return new DateAddExpression(datepart, number, date);
        }

		public static UnaryExpression DateValue(Expression dateTime) 
		{
			return new UnaryExpression(ExpressionType.DateValue, dateTime);
		}

        public static UnaryExpression DayOfWeek(Expression dateTime)
        {
            return new UnaryExpression(ExpressionType.DayOfWeek, dateTime);
        }

        public static UnaryExpression DateWithoutTime(Expression dateTime)
        {
            return new UnaryExpression(ExpressionType.DateWithoutTime, dateTime);
        }

        public static BlobHandleExpression BlobHandle(FromClause.Field blobfield) 
		{
			// Keeps a reference to the field object without copying it.
			return new BlobHandleExpression(blobfield);
		}

		public static UnaryExpression DataLength(Expression inner) 
		{
			return new UnaryExpression(ExpressionType.DataLength, inner);
		}

		public static CurrentDateExpression CurrentDate() 
		{
			// A new node each call with no operands.
			return new CurrentDateExpression();
		}
		public static UnaryExpression Upper(Expression inner) 
		{
			return new UnaryExpression(ExpressionType.Upper, inner);
		}

		public static implicit operator Expression(Predicate pred) 
		{
			// Lets a Predicate be passed wherever an Expression is expected, with the folding done
			// by OfPredicate.
			return OfPredicate(pred);
		}

		public static implicit operator Expression(DBNull n) 
		{
			// The parameter is not used here.
			return Null(); //n will always be DBNull.Value, but including it is a checksum
		}

		public static implicit operator Expression(string s) 
		{
			// A null string becomes SQL NULL rather than throwing. It gets the same 4000-character
			// type cut as in Infer.
			if(s == null) 
			{
				return Expression.Null();
			}
			return Literal(s, s.Length > 4000 ? DbType.String : DbType.StringFixedLength);
		}

		public static implicit operator Expression(bool b) 
		{
			// Booleans are not folded to the shared One() or Zero() nodes; they stay Boolean
			// literals.
			return Literal(b, DbType.Boolean);
		}

		public static implicit operator Expression(DateTime d) 
		{
			return Literal(d, DbType.DateTime);
		}

		public static implicit operator Expression(byte[] bin) 
		{
			if(bin == null) 
			{
				// Like the string conversion, a null array becomes the shared NULL node instead of
				// a Binary literal with a null value.
				return Expression.Null();
			}
			return Literal(bin, DbType.Binary);
		}

		public static implicit operator Expression(Guid g) 
		{
			return Literal(g, DbType.Guid);
		}

		public static implicit operator Expression(byte i) 
		{
			return Literal(i, DbType.Byte);
		}

		public static implicit operator Expression(short i) 
		{
			return Literal(i, DbType.Int16);
		}

		public static implicit operator Expression(int i) 
		{
			// -1, 0 and 1 reuse the shared non-parameterized constants. Every other value becomes
			// a new, parameterizable literal.
			switch(i) 
			{
				case -1: return NegativeOne();
                case 0: return Zero();
				case 1: return One();
				default: return Literal(i, DbType.Int32);
			}
		}

		/// <summary>
		/// A null int? maps to SQL NULL, and a value goes through the int conversion above, so it
		/// gets the same constant reuse.
		/// </summary>
		public static implicit operator Expression(int? i) 
		{
			if(i.HasValue) return (Expression)i.Value;
			else return Expression.Null();
		}

		public static implicit operator Expression(long i) 
		{
			// No constant reuse here: a long 1 becomes a new Int64 literal, not One().
			return Literal(i, DbType.Int64);
		}

		public static implicit operator Expression(sbyte i) 
		{
			return Literal(i, DbType.SByte);
		}

		public static implicit operator Expression(ushort i) 
		{
			return Literal(i, DbType.UInt16);
		}

		public static implicit operator Expression(uint i) 
		{
			return Literal(i, DbType.UInt32);
		}

		public static implicit operator Expression(ulong i) 
		{
			return Literal(i, DbType.UInt64);
		}

		public static implicit operator Expression(float r) 
		{
			return Literal(r, DbType.Single);
		}

		public static implicit operator Expression(double r) 
		{
			return Literal(r, DbType.Double);
		}

		public static implicit operator Expression(decimal r) 
		{
			return Literal(r, DbType.Decimal);
		}

		#endregion

		/// <summary>
		/// Set only by the constructor; subclasses pass in a fixed type, except
		/// ArithmeticExpression, UnaryExpression and ListExpression, which take it from their
		/// factory.
		/// </summary>
		public readonly ExpressionType Type;

		/// <summary>
		/// The base type reports Object, meaning unknown. Subclasses override this when they know
		/// their type.
		/// </summary>
		public virtual System.Data.DbType DbType
		{
			get { return DbType.Object; }
		}

		protected Expression(ExpressionType type) 
		{
			// Protected, so nodes come from subclasses or from the static factories above.
			Type = type;
		}

		public override string ToString() 
		{
			// Subclasses that override ToString prepend this text and then add their operands;
			// CaseExpression and CurrentDateExpression print only this.
			return Type.ToString();
		}

		#region Factories

		public Predicate IsLessThan(Expression other)
		{
			// Same result as the < operator; the method form suits languages without operator
			// overloading.
			return Predicate.LessThan(this, other);
		}

		public Predicate IsGreaterThan(Expression other)
		{
			return Predicate.GreaterThan(this, other);
		}

		public Predicate IsLessThanOrEqualTo(Expression other)
		{
			return Predicate.LessOrEqual(this, other);
		}

		public Predicate IsGreaterThanOrEqualTo(Expression other)
		{
			return Predicate.GreaterOrEqual(this, other);
		}

		public Predicate IsNull()
		{
			return Predicate.IsNull(this);
		}

		public Predicate IsNotNull()
		{
			return Predicate.IsNotNull(this);
		}

		public Expression IfNullThen(Expression other)
		{
			// Builds the node with this expression as the tested value and other as the
			// replacement.
			return Expression.IfNull(this, other); 
		}

		public static Expression Distinct(Expression inner) 
		{
			// A static factory despite its place among the instance helpers.
			return new UnaryExpression(ExpressionType.Distinct, inner);
		} 

		#endregion

		public static Expression operator *(Expression multiplicand, Expression multiplier) 
		{
			// With the implicit conversions, price * 2 turns 2 into a new Int32 literal before
			// this runs.
			return Expression.Multiplication(multiplicand, multiplier);
		}

		public static Expression operator /(Expression left, Expression right) 
		{
			return Expression.Division(left, right);
		}

		public static Expression operator +(Expression addend, Expression other) 
		{
			// Example: x + 1 converts 1 to the shared One() node and returns Addition(x, One()).
			return Expression.Addition(addend, other);
		}

		public static Expression operator -(Expression left, Expression right) 
		{
			return Expression.Subtraction(left, right);
		}

		public static Predicate operator <(Expression a, Expression b) 
		{
			// Returns a Predicate, not an Expression; C# requires < and > to be declared as a
			// pair, as here.
			return Predicate.LessThan(a, b);
		}

		public static Predicate operator >(Expression a, Expression b) 
		{
			return Predicate.GreaterThan(a, b);
		}

		public static Predicate operator <=(Expression a, Expression b) 
		{
			return Predicate.LessOrEqual(a, b);
		}

		public static Predicate operator >=(Expression a, Expression b) 
		{
			return Predicate.GreaterOrEqual(a, b);
		}

		#region Factories

		public Predicate EqualTo(Expression other)
		{
			// Expression does not overload == or !=, so a == b between two expressions compares
			// references; this method builds an equality predicate.
			return Predicate.Equal(this, other);
		}

		public Predicate NotEqualTo(Expression other)
		{
			return Predicate.NotEqual(this, other);
		}

		public Predicate IsIn(SubqueryExpression subquery)
		{
			// Only a subquery is accepted here, not a ListExpression.
			return Predicate.In(this, subquery);
		}

		#endregion

		public Predicate Is(Expression other) 
		{
			// Delegates to Predicate.Is; how it differs from EqualTo is decided there.
			return Predicate.Is(this, other);
		}

		public Predicate IsNot(Expression other) 
		{
			return Predicate.IsNot(this, other);
		}
	}

    public class DateDiffExpression : Expression
    {
        #region Constructor

        /// <summary>
        /// The three fields are set once in the constructor and never changed.
        /// </summary>
        public readonly DatePart DatePart;
        public readonly Expression BeginDate;
        public readonly Expression EndDate;

        public DateDiffExpression(DatePart datepart, Expression begindate, Expression enddate)
            : base(ExpressionType.DateDiff)
        {
            DatePart = datepart;
            BeginDate = begindate;
            EndDate = enddate;
        }

        #endregion

        public override String ToString()
        {
            // Prints the part, then the begin date, then the end date, in argument order.
            return base.ToString() + "(" + DatePart.ToString() + "," + BeginDate.ToString() + "," + EndDate.ToString() + ")";
        }
    }

    public class DateAddExpression : Expression
    {
        #region Constructor

        public readonly DatePart DatePart;
        public readonly Expression Date;
        public readonly Expression Number;

        /// <summary>
        /// The parameter order is number then date, while ToString prints the date before the
        /// number.
        /// </summary>
        public DateAddExpression(DatePart datepart, Expression number, Expression date)
            : base(ExpressionType.DateAdd)
        {
            DatePart = datepart;
            Date = date;
            Number = number;
        }

        #endregion

        public override string ToString()
        {
            return base.ToString() + "(" + DatePart.ToString() + "," + Date.ToString() + "," + Number.ToString() + ")";
        }
    }

    public class UnaryExpression : Expression
    {
        #region Constructors

        /// <summary>
        /// A public, writable field, unlike the readonly operands of the other node classes.
        /// </summary>
        public Expression InnerExpression;

        /// <summary>
        /// Internal, so code outside the assembly goes through the static factories to build these
        /// nodes.
        /// </summary>
        internal UnaryExpression(ExpressionType type, Expression inner)
            : base(type)
        {
            InnerExpression = inner;
        }

        #endregion

        public override String ToString()
        {
            return base.ToString() + "(" + InnerExpression.ToString() + ")";
        }
    }

    public class LiteralExpression : Expression
    {
        #region Constructors

        /// <summary>
        /// Fixed at construction, so a literal cannot be retyped later; a new literal is needed
        /// instead.
        /// </summary>
        private readonly DbType _dbtype;
        public readonly object Value;

        internal LiteralExpression(DbType dbtype, object value) : base(ExpressionType.Literal)
        {
            _dbtype = dbtype;
            // Stored as given; a null value is allowed when Literal is called directly.
            Value = value;
        }

        #endregion

        public override DbType DbType
        {
            get { return _dbtype; }
        }

        public override String ToString()
        {
            // Example: Literal(5, DbType.Int32) prints Literal(Int32 5), as Type's text followed
            // by the type and value; a null Value adds nothing after the space.
            return base.ToString() + "(" + DbType.ToString() + " " + Value + ")";
        }

        /// <summary>
        /// This changes the literal in place and returns it for chaining.
        /// </summary>
        public LiteralExpression DoNotParameterize()
        {
            // Calling this on one of the shared constants has no further effect, since they
            // already have the flag set.
            ParameterizationForbidden = true;
            return this;
        }

        public bool ParameterizationForbidden
        {
            // Starts false, and with its private setter only DoNotParameterize can change it, and
            // only to true.
            get;
            private set;
        }
    }

    public class IfNullExpression : Expression
    {
        #region Constructor

        public readonly Expression Test;
        public readonly Expression Replacement;

        internal IfNullExpression(Expression testexpr, Expression replacementexpr)
            : base(ExpressionType.IfNull)
        {
            Test = testexpr;
            Replacement = replacementexpr;
        }

        #endregion

        public override String ToString()
        {
            return base.ToString() + "(" + Test.ToString() + "," + Replacement.ToString() + ")";
        }
    }

    public class SwitchExpression : Expression
    {
        #region Constructor

        public readonly Expression Test;
        public readonly Expression Default;
        public readonly IList Clauses;

        internal SwitchExpression(Expression testexpr, Expression defaultexpr) : base (ExpressionType.Switch)
        {
            Test = testexpr;
            Default = defaultexpr;
            // Holds Clause objects in insertion order; nothing checks for duplicate matches.
            Clauses = new ArrayList();
        }

        public int Add(Expression match, Expression result)
        {
            // Returns the index that IList.Add reports, which is the clause's position in Clauses.
            return Clauses.Add(new Clause(match, result));
        }

        public class Clause
        {
            #region Constructor

            public readonly Expression Match;

            public readonly Expression Result;

            internal Clause(Expression match, Expression result)
            {
                Match = match;
                Result = result;
            }

            #endregion
        }

        #endregion

        public override string ToString()
        {
            // Prints only the test, without clauses or default.
            return base.ToString() + "(" + Test.ToString() + ")";
        }
    }

    public class CaseExpression : Expression
    {
        public readonly Expression Default;
        public readonly IList Clauses;

        internal CaseExpression(Expression defaultexpr) : base (ExpressionType.Case)
        {
            Default = defaultexpr;
            // Holds Clause objects in insertion order.
            Clauses = new ArrayList();
        }

        public int Add(Predicate test, Expression result)
        {
            // Returns the new clause's index in Clauses.
            return Clauses.Add(new Clause(test, result));
        }

        public class Clause
        {
            #region Constructor

            public readonly Predicate Test;
            public readonly Expression Result;

            internal Clause(Predicate test, Expression result)
            {
                // The test is a Predicate, unlike SwitchExpression, which matches by value.
                Test = test;
                Result = result;
            }

            #endregion
        }
    }

    public class ListExpression : Expression
    {
        #region Constructor

        private readonly ExpressionCollection _items;
        /// <summary>
        /// Starts at Object so an empty list reports no item type.
        /// </summary>
        private DbType _itemdbtype = DbType.Object;
        /// <summary>
        /// True while empty; it can only become false.
        /// </summary>
        private bool _isAllLiterals = true;

        internal ListExpression(ExpressionType type) : base (type)
        {
            // Created once here and only ever filled through Add.
            _items = new ExpressionCollection();
        }

        #endregion

        public System.Collections.Generic.ICollection<Expression> Items
        {
            // Returns the backing collection itself, so adding through it bypasses Add and leaves
            // ItemDbType and IsAllLiterals out of date.
            get { return _items; } 
        }

        public DbType ItemDbType
        {
            get { return _itemdbtype; }
        }

        /// <summary>
        /// A nested list is flattened into this one item by item. The item type stays as the first
        /// item's type until two types differ, then becomes Object for good. Example: Int32 and
        /// Int32 stay Int32, and adding a String gives Object.
        /// </summary>
        public void Add(Expression expr) 
        {
            if (expr.Type == ExpressionType.List)
            {
                // Reads the inner list's items directly; its own ItemDbType is ignored and each
                // item is rechecked, so an empty nested list adds nothing and changes no state.
                foreach (Expression e in ((ListExpression) expr)._items)
                {
                    // Recursion flattens nesting at any depth.
                    Add(e);
                }
            }
            else
            {
                // Example: adding Cast(x, DbType.DateTime2) first gives ItemDbType DateTime2 but
                // IsAllLiterals false, because a cast is not a literal.
                DbType dbtype = expr.DbType;
                if (_items.Count == 0)
                {
                    // An empty list keeps DbType Object until the first item sets the type.
                    _itemdbtype = dbtype;
                }
                else if (_itemdbtype != dbtype)
                {
                    // Once Object, later items cannot restore a specific type, even if they all
                    // match the first item.
                    _itemdbtype = DbType.Object;
                }
                // Any item that is not a literal makes IsAllLiterals false permanently.
                _isAllLiterals &= expr.Type == ExpressionType.Literal;
                _items.Add(expr);
            }
        }

        public Expression this[int index] 
        {
            // Indexes into the flattened items, so positions count spliced-in elements, not the
            // lists that were added.
            get { return _items[index]; } 
        }

        public override DbType DbType
        {
            // The list reports its common item type as its own type.
            get { return _itemdbtype; }
        }

        public bool IsAllLiterals 
        {
            get { return _isAllLiterals; }
        }
    }

    public class SubqueryExpression : Expression
    {
        #region Constructors

        public readonly SimpleSelectStatement SelectStatement;

        internal SubqueryExpression(SimpleSelectStatement subquery)
            : base(ExpressionType.Subquery)
        {
            // Keeps the statement by reference; nothing is copied.
            SelectStatement = subquery;
        }

        #endregion

        public Predicate Exists
        {
            // Each access builds a new Predicate.
            get { return Predicate.Exists(this); }
        }

        public Predicate NotExists
        {
            // Each access builds a new Predicate.
            get { return Predicate.NotExists(this); }
        }
    }

    /// <summary>
    /// A function call can also serve as a row source, such as a table-valued function in FROM.
    /// </summary>
    public class FunctionExpression : Expression, Source
    {
        #region Constructors

        public readonly string Name;
        public readonly ExpressionCollection Arguments;

        internal FunctionExpression(string name, params Expression[] args) : base(ExpressionType.Function)
        {
            Name = name;
            Arguments = new ExpressionCollection();
            // With no arguments the params array is empty and so is Arguments.
            Arguments.AddRange(args);
        }

        /// <summary>
        /// Explicit implementation, so SourceType is visible only through a Source reference.
        /// </summary>
        SourceType Source.SourceType
        {
            get { return SourceType.Function; }
        }

        #endregion

        public override String ToString()
        {
            // Prints the name only; arguments are not shown.
            return base.ToString() + "(" + Name + ")";
        }
    }

    public class ArithmeticExpression : Expression
    {
        #region Constructors

        public readonly Expression Expression1;

        public readonly Expression Expression2;

        /// <summary>
        /// The type is not checked, so any ExpressionType can be passed; the factories pass only
        /// arithmetic and bitwise types.
        /// </summary>
        internal ArithmeticExpression(ExpressionType type, Expression expr1, Expression expr2) : base(type)
        {
            Expression1 = expr1;
            Expression2 = expr2;
        }

        #endregion

        public override string ToString()
        {
            return base.ToString() + "(" + Expression1.ToString() + "," + Expression2.ToString() + ")";
        }
    }

    public class CastExpression : Expression
    {
        #region Constructor

        public readonly Expression Expression;
        private readonly DbType _dbtype;

        internal CastExpression(Expression expr, DbType type) : base(ExpressionType.Cast)
        {
            Expression = expr;
            // The target type, which DbType reports instead of the inner expression's type.
            _dbtype = type;
        }

        #endregion

        public override String ToString()
        {
            return base.ToString() + "(" + Expression.ToString() + " as " + _dbtype.ToString() + ")";
        }

        public override DbType DbType
        {
            // Example: MinDateTime2() wraps an AnsiStringFixedLength literal yet reports
            // DateTime2.
            get { return _dbtype; }
        }
    }

    public class PredicateExpression : Expression
    {
        #region Constructor

        public readonly Predicate Predicate;

        internal PredicateExpression(Predicate pred) : base(ExpressionType.Predicate)
        {
            Predicate = pred;
        }

        #endregion

        public override String ToString()
        {
            // The predicate is concatenated directly, so a null one prints as empty parentheses.
            return base.ToString() + "(" + Predicate + ")";
        }

        /// <summary>
        /// A wrapped predicate always has the Boolean type.
        /// </summary>
        public override DbType DbType
        {
            get { return DbType.Boolean; }
        }
    }

    public class NullIfExpression : Expression
    {
        #region Constructor

        public readonly Expression Left;
        public readonly Expression Right;

        internal NullIfExpression(Expression leftexpr, Expression rightexpr) : base(ExpressionType.NullIf)
        {
            Left = leftexpr;
            // Left and Right are kept in the order the factory received them.
            Right = rightexpr;
        }

        #endregion

        public override String ToString()
        {
            return base.ToString() + "(" + Left.ToString() + "," + Right.ToString() + ")";
        }
    }

    public class BlobHandleExpression : Expression
    {
        #region Constructor

        public readonly FromClause.Field BlobField;

        internal BlobHandleExpression(FromClause.Field blobfield) : base(ExpressionType.BlobHandle)
        {
            BlobField = blobfield;
        }

        #endregion

        public override String ToString()
        {
            // Calls ToString on the field, so a null field throws here.
            return base.ToString() + "(" + BlobField.ToString() + ")";
        }
    }

    public class CurrentDateExpression : Expression
    {
        /// <summary>
        /// Public, unlike most nodes, and with no operands, so every instance is alike apart from
        /// identity.
        /// </summary>
        public CurrentDateExpression() : base(ExpressionType.CurrentDate) 
        {
        }
    }

	public class FieldReferenceExpression : Expression 
	{
		public readonly string Table;
		public readonly string Column;

		/// <summary>
		/// Public, with no factory in Expression; neither part is checked for null.
		/// </summary>
		public FieldReferenceExpression(string table, string column) : base(ExpressionType.FieldReference) 
		{
			Table = table;
			Column = column;
		}

		public override string ToString() 
		{
			// Example: table T and column Id print as the Type's text followed by ('T.Id').
			return base.ToString() + "('" + Table + "." + Column + "')";
		}
	}
}
