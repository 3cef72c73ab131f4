/*
 * Describes SQL work as typed objects rather than text. Enums tag each expression, predicate,
 * statement, source and target with its kind, and also name join styles, sort direction and
 * locking. Small interfaces let sources, targets, keyed updates and result collectors be handled
 * through one shared shape.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ElviRa.Relational
{
	// THE SQL CONTRACT ========================================================

	// Basic Enumerated Types
	public enum ExpressionType {
		Unknown,
		Predicate,
		Null,
		Literal,
		Variable,
		SelectField,
		DeleteField,
		IfNull,
		Switch,
		Case,
		Subquery,
		Function,
		List,
		Addition,
		Subtraction,
		Multiplication,
		Division,
		Modulo,
		Cast,
		Concatenation,
		Count,
		Sum,
		Max,
		Min,
		RowCount,
		DateDiff,
		NullIf,
		BlobHandle,
		DataLength,
		CurrentDate,
		Upper,
		FieldReference,
		BitwiseAnd,
		BitwiseOr,
		BitwiseNot,
		DateAdd,
		DateValue,
		Distinct,
		DeletedField,
		DayOfWeek,
		DateWithoutTime,
		FullTextSearch
	}
	public enum PredicateType {
		Unknown,
		Expression,
		Constant,
		NullCheck,
		Equal,
		LessThan,
		LessOrEqual,
		In,
		Exists,
		And,
		Or,
		BitsSet,
		BitsClear,
		IsTrue,
		IsFalse,
		IsTrueOrFalse,
		Find,
		FullText
	}
	public enum StatementType {
		Unknown,
		Nop,
		Comment,
		If,
		IfElse,
		Throw,
		Select,
		Insert,
		Update,
		UpdateOrInsert,
		Delete,
		Procedure,
		Vector,
		Compound
	}
	public enum SourceType {
		Table,
		SelectStatement,
		Vector,
		TempTable,
		Function,
		FullTextSearch
	}
	public enum TargetType {
		Table,
		TempTable
	}
	/// <summary>
	/// Each combined member adds a side flag (left 1, inner 2) to a method flag (merge 4, apply
	/// 16). For example, InnerMergeJoin = 2 + 4 = 6 and CrossApply = 2 + 16 = 18. Because _join and
	/// _default are both 0, DefaultJoin is 0, LeftJoin is 1 and InnerJoin is 2, so these equal
	/// their bare side flags.
	/// </summary>
	public enum JoinType
	{
		_default = 0,
		_left	 = 1,
		_inner   = 2,
		_merge   = 4,
		_join    = 0,
		_apply	 = 16,
        /*
         * DO NOT CHANGE the order of above enums. It will cause regressions.
         * Now add new between the comments
         */

        DefaultJoin    = _default + _join,
		LeftJoin       = _left    + _join,
		InnerJoin      = _inner   + _join,
        InnerMergeJoin = _inner   + _merge,
        OuterApply     = _left    + _apply,
        CrossApply     = _inner   + _apply
	}

	public enum Sort {
		Ascending,
        Descending
	}

	public enum Locking {
		Default,
		Skip,
        Table
	}

	public interface Source {
		SourceType SourceType { get; }
	}
	public interface Target {
		TargetType TargetType { get; }
	}
	/// <summary>
	/// A source that also names the column holding its key.
	/// </summary>
	public interface IKeyedSource : Source {
		string KeyColumn { get; }
	}
	public interface IUpdateStatement {
		void Update(string columnname, Expression value);
		void Key(string columnname, Expression value);
	}
    public interface IResultProducer {
        void Add(DataTable result);
        void Reset();
        int ExpectedCount { get; }
    }
    /// <summary>
    /// Internal, so only code in the same assembly can use this to attach a WHERE predicate.
    /// </summary>
    internal interface IStatementWithWhereClause
    {
        void Where(Predicate pred);
    }
}
