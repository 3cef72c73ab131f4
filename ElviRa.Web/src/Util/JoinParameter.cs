/*
 * Describes a join between two DataTables for Util.Join: the table names, one key column on each
 * side, the join type, a name for the result and a list of JoinColumn entries that choose and
 * rename the output columns. ToString renders the whole description as readable text.
 */
using System;
using System.Collections;

namespace ElviRa.Web.Util
{
    public class JoinParameter
    {


		/// <summary>
		/// Left is the default value, so a new JoinParameter is a left join unless Type is set.
		/// </summary>
		public enum JoinType
		{
			Left = 0,
			Inner = 1,
		};


		public class JoinColumn
		{
			private string _newColumnName;
			private string _sourceTable;
			private string _sourceColumn;

			public string NewColumnName { get { return _newColumnName; } }
			public string SourceTable { get { return _sourceTable; } }
			public string SourceColumn { get { return _sourceColumn; } }

			public override string ToString()
			{
				// JoinColumn("Name", "A", "Title") gives [A].[Title] as [Name].
				return "[" + SourceTable + "].[" + SourceColumn + "] as [" + NewColumnName + "]";
			}
			public JoinColumn(string newColumnName, string sourceTable, string sourceColumn)
			{
				_newColumnName = newColumnName;
				_sourceTable = sourceTable;
				_sourceColumn = sourceColumn;
			}
		}

		private string _Left;
		private string _Right;
		private string _LeftColumn;
		private string _RightColumn;
		private string _Name;
		private JoinType _Type;
		/// <summary>
		/// Holds JoinColumn objects; the joins in Util cast every element to JoinColumn, so
		/// anything else throws InvalidCastException.
		/// </summary>
		private ArrayList _Columns;

		public string LeftTable
		{
			get { return _Left; }
			set { _Left = value; }
		}

		public string RightTable
		{
			get { return _Right; }
			set { _Right = value; }
		}

		public string LeftColumn
		{
			get { return _LeftColumn; }
			set { _LeftColumn = value; }
		}

		public string RightColumn
		{
			get { return _RightColumn; }
			set { _RightColumn = value; }
		}

		public string JoinName
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public JoinType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		public ArrayList Columns { get { return _Columns; } }

		public JoinParameter()
		{
			_Columns = new ArrayList();
		}

		public override string ToString()
		{
			string Ret = string.Empty;

			if (Type == JoinType.Left)
				Ret += "Left Outer Join ";
			else
				Ret += "Inner Join ";
			// For tables A and B keyed on Id and AId this reads [A] to [B] on [A].[Id] =
			// [B].[AId].
			Ret += "[" + LeftTable + "] to [" + RightTable + "] on [" + LeftTable + "].[" + LeftColumn + "] = [" + RightTable + "].[" + RightColumn + "]\n";
			foreach (JoinColumn col in Columns)
			{
				Ret += "\tusing " + col.ToString() + "\n";
			}
			Ret += "As [" + JoinName + "]\n";
			return Ret;
		}
    }
}
