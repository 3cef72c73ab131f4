/*
 * Performs in-memory relational operations on ADO.NET DataTables: Join dispatches a JoinParameter
 * to an inner or left join, Distinct keeps one row per distinct combination of named columns, and
 * GroupTable aggregates rows per group using GroupColumn definitions. Both joins copy the two
 * inputs into a throwaway DataSet, relate them by the key columns with a DataRelation, and build a
 * new result table whose columns are the JoinParameter's JoinColumns. GroupTable calls Distinct to
 * find group keys, then, for each, selects matching source rows with a filter expression and lets
 * every GroupColumn fold each row into one target row.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    public class Util
    {
        #region Inner Joins
        /// <summary>
        /// Both tables are copied because a DataTable can belong to only one DataSet, and the
        /// relation needs both in the same one; the caller's tables stay untouched.
        /// </summary>
        private static DataTable InnerJoin(string Name, DataTable First, DataTable Second,
														  DataColumn[] FJC, DataColumn[] SJC, ArrayList Columns)
        {
			DataTable ret = new DataTable(Name);

			using (DataSet ds = new DataSet())
			{
				ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

				// Key columns are matched by name in the copies, pairwise by position, so FJC and
				// SJC must list the same number of columns.
				DataColumn[] aParentColumns = new DataColumn[FJC.Length];
				for (int i = 0; i < aParentColumns.Length; i++)
				{
					aParentColumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
				}

				DataColumn[] aChildColumns = new DataColumn[SJC.Length];
				for (int i = 0; i < aChildColumns.Length; i++)
				{
					aChildColumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
				}

				// With createConstraints false no unique or foreign key constraint is made, so
				// duplicate first-table keys and second rows without a match are allowed.
				DataRelation relation = new DataRelation(string.Empty, aParentColumns, aChildColumns, false);
				ds.Relations.Add(relation);

				ArrayList jcol = new ArrayList(Columns);
				// Output columns take their type from the named source column; a repeated
				// NewColumnName or a SourceTable matching neither table name throws.
				foreach (JoinParameter.JoinColumn col in Columns)
				{
					if (ret.Columns.Contains(col.NewColumnName))
						throw new Exception("Duplicate target column name " + col.NewColumnName);
					DataColumn sourcecol;
					if (col.SourceTable == First.TableName)
						sourcecol = First.Columns[col.SourceColumn];
					else if (col.SourceTable == Second.TableName)
						sourcecol = Second.Columns[col.SourceColumn];
					else
						throw new Exception("Join Column not on either join table " + col.SourceTable + "." + col.SourceColumn);
					ret.Columns.Add(col.NewColumnName, sourcecol.DataType);
				}

				// GetChildRows gives the second-table rows with equal key values; a first row with
				// key 7 and two matching second rows yields two output rows, one with none yields
				// nothing.
				foreach (DataRow FirstRow in ds.Tables[0].Rows)
				{
					DataRow[] SecondRows = FirstRow.GetChildRows(relation);
					if (SecondRows == null || SecondRows.Length == 0)
						//this is an inner join -- we don't return rows that don't have a second
						continue;
					foreach (DataRow SecondRow in SecondRows)
					{
						DataRow target = ret.NewRow();
						ret.Rows.Add(target);
						for (int i = 0; i < jcol.Count; i++)
						{
							JoinParameter.JoinColumn col = (JoinParameter.JoinColumn)jcol[i];
							string columnToFetch = col.SourceColumn;
							// Values are found by SourceColumn name alone, first table first, so a
							// name present in both tables is read from the first row whatever
							// SourceTable says; a name in neither gives DBNull.
							if (ds.Tables[0].Columns.Contains(columnToFetch))
								target[col.NewColumnName] = FirstRow[columnToFetch];
							else if (ds.Tables[1].Columns.Contains(columnToFetch))
								target[col.NewColumnName] = SecondRow[columnToFetch];
							else
								//if the column name is not in either then set the column to null
								target[col.NewColumnName] = System.DBNull.Value;
						}
						// Committing after each row leaves every returned row in the Unchanged
						// state.
						ret.AcceptChanges();
					}
				}

				// Everything Was Copied Into ret, We can close up the dataset now
			}
			return ret;
		}
        /// <summary>
        /// Wraps the single key column names into one-element arrays for the overload above.
        /// </summary>
        private static DataTable InnerJoin(string Name, DataTable First, DataTable Second,
                                                        string FJC, string SJC, ArrayList Columns)
        {
			return InnerJoin(Name, First, Second, new DataColumn[]{ First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC]}, Columns);
		}
		#endregion

        #region Left Joins
        private static DataTable LeftJoin(string Name, DataTable First, DataTable Second,
                                                        DataColumn[] FJC, DataColumn[] SJC, ArrayList Columns)
		{
			DataTable ret = new DataTable(Name);

			using (DataSet ds = new DataSet())
			{
				ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

				DataColumn[] aParentColumns = new DataColumn[FJC.Length];
				for (int i = 0; i < aParentColumns.Length; i++)
				{
					// Unlike the inner join, each key column is checked up front, throwing
					// DataException for a null entry, an empty name or a name missing from the
					// copy.
					if (FJC[i] == null)
						throw new DataException("FJC[" + i.ToString() + "] is null.");
					if (FJC[i].ColumnName == null || FJC[i].ColumnName.Length <= 0)
						throw new DataException("NULL or zero-length column name.");
					if (!ds.Tables[0].Columns.Contains(FJC[i].ColumnName))
						throw new DataException("Data Table [" + ds.Tables[0].TableName + "] does not contain column named [" + FJC[i].ColumnName + "]");
					aParentColumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
				}

				DataColumn[] aChildColumns = new DataColumn[SJC.Length];
				for (int i = 0; i < aChildColumns.Length; i++)
				{
					if (SJC[i] == null)
						throw new DataException("SJC[" + i.ToString() + "] is null.");
					if (SJC[i].ColumnName == null || SJC[i].ColumnName.Length <= 0)
						throw new DataException("NULL or zero-length column name.");
					if (!ds.Tables[1].Columns.Contains(SJC[i].ColumnName))
						throw new DataException("Data Table [" + ds.Tables[1].TableName + "] does not contain column named [" + SJC[i].ColumnName + "]");
					aChildColumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
				}

				DataRelation relation = new DataRelation(string.Empty, aParentColumns, aChildColumns, false);
				ds.Relations.Add(relation);

				foreach (JoinParameter.JoinColumn col in Columns)
				{
					if (ret.Columns.Contains(col.NewColumnName))
						throw new Exception("Duplicate target column name " + col.NewColumnName);
					DataColumn sourcecol;
					if (col.SourceTable == First.TableName)
						sourcecol = First.Columns[col.SourceColumn];
					else if (col.SourceTable == Second.TableName)
						sourcecol = Second.Columns[col.SourceColumn];
					else
						throw new Exception("Join Column not on either join table " + col.SourceTable + "." + col.SourceColumn);
					ret.Columns.Add(col.NewColumnName, sourcecol.DataType);
				}

				// Every first row yields exactly one output row; with several matches the loop
				// rewrites the same target, so the last matching second row's values remain.
				foreach (DataRow FirstRow in ds.Tables[0].Rows)
				{
					DataRow target = ret.NewRow();
					ret.Rows.Add(target);
					DataRow[] SecondRows = FirstRow.GetChildRows(relation);
					if (SecondRows != null && SecondRows.Length > 0)
					{
						foreach (DataRow SecondRow in SecondRows)
						{
							for (int i = 0; i < Columns.Count; i++)
							{
								JoinParameter.JoinColumn col = (JoinParameter.JoinColumn)Columns[i];
								string columnToFetch = col.SourceColumn;
								// Here SourceTable is honoured: the copies keep the original table
								// names, and a missing column or an unknown table gives DBNull.
								if (col.SourceTable == ds.Tables[0].TableName)
								{
									if (ds.Tables[0].Columns.Contains(col.SourceColumn))
										target[col.NewColumnName] = FirstRow[col.SourceColumn];
									else
										target[col.NewColumnName] = System.DBNull.Value;
								}
								else if (col.SourceTable == ds.Tables[1].TableName)
								{
									if (ds.Tables[1].Columns.Contains(col.SourceColumn))
										target[col.NewColumnName] = SecondRow[col.SourceColumn];
									else
										target[col.NewColumnName] = System.DBNull.Value;
								}
								else
									target[col.NewColumnName] = System.DBNull.Value;
							}
						}
					}
					else
					{
						//left join always returns the left regardless of whether there exists any right 
						//rows in the relationship
						for (int i = 0; i < Columns.Count; i++)
						{
							JoinParameter.JoinColumn col = (JoinParameter.JoinColumn)Columns[i];
							if (col.SourceTable == ds.Tables[0].TableName)
							{
								//if the name exists in this table, pull it, else it's just not there -- so return NULL
								if (ds.Tables[0].Columns.Contains(col.SourceColumn))
									target[col.NewColumnName] = FirstRow[col.SourceColumn];
								else
									target[col.NewColumnName] = System.DBNull.Value;
							}
							else
								//if the name is not in this table, then return NULL
								target[col.NewColumnName] = System.DBNull.Value;
						}
					}
					ret.AcceptChanges();
				}

				// Everything Was Copied Into ret, We can close up the dataset now
			}
			return ret;
		}
        /// <summary>
        /// Checks the key names before indexing, so a missing one raises a DataException naming its
        /// table rather than failing later.
        /// </summary>
        private static DataTable LeftJoin(string Name, DataTable First, DataTable Second,
                                                        string FJC, string SJC, ArrayList columns)
        {
			if (!First.Columns.Contains(FJC))
				throw new DataException("[" + First.TableName + "] does not contain a column named [" + FJC + "]");
			if (!Second.Columns.Contains(SJC))
				throw new DataException("[" + Second.TableName + "] does not contain a column named [" + SJC + "]");

			return LeftJoin(Name, First, Second, new DataColumn[] { First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC] }, columns);
		}
		#endregion

        public static DataTable Join(JoinParameter args, DataSet ds)
        {
			DataTable Left = ds.Tables[args.LeftTable];
			DataTable Right = ds.Tables[args.RightTable];
			return Join(Left, Right, args);
		}

        public static DataTable Join(DataTable left, DataTable right, JoinParameter args)
        {
            // Only Inner selects the inner join; Left and any other value go to the left join,
            // matching LeftColumn of left against RightColumn of right.
            if (args.Type == JoinParameter.JoinType.Inner)
                return InnerJoin(args.JoinName, left, right, args.LeftColumn, args.RightColumn, args.Columns);
            return LeftJoin(args.JoinName, left, right, args.LeftColumn, args.RightColumn, args.Columns);
        }

        #region Distinct
        /// <summary>
        /// Select distinct rows by specifying column names that will be used to evaluate distinction.
        /// </summary>
        public static DataTable Distinct(DataTable sourceTable, params string[] distinquishingFieldNames)
        {
            // Null or empty name lists throw ArgumentNullException with the parameter name
            // FieldNames.
            if (distinquishingFieldNames == null || distinquishingFieldNames.Length == 0)
            {
                throw new ArgumentNullException("FieldNames");
            }

            // Starts all null, and a null entry never counts as equal, so the first sorted row is
            // always kept.
            object[] lastValues = new object[distinquishingFieldNames.Length];
            // The result holds only the named columns, with the source column types, in an unnamed
            // table.
            DataTable newTable = new DataTable();
            foreach (string fieldname in distinquishingFieldNames)
            {
                if (!sourceTable.Columns.Contains(fieldname))
                {
                    // The message lists every column the table does have, comma-separated.
                    string columnNames = sourceTable.Columns.Cast<DataColumn>().Select(value => value.ColumnName).Join(",");
                    throw new ArgumentException(
                        string.Format("Column \"{0}\" not found in table {1}.  It has \"{2}\"", fieldname, sourceTable.TableName, columnNames));
                }

                newTable.Columns.Add(fieldname, sourceTable.Columns[fieldname].DataType);
            }

            // Sorting by the named columns puts equal combinations next to each other, so
            // comparing each row only with the last kept one is enough: A, A, B keeps the first A
            // and B.
            DataRow[] sortRows = sourceTable.Select(string.Empty, string.Join(", ", distinquishingFieldNames));

            foreach (DataRow currentRow in sortRows)
            {
                if (!FieldValuesAreEqual(lastValues, currentRow, distinquishingFieldNames))
                {
                    newTable.Rows.Add(CreateRowClone(currentRow, newTable.NewRow(), distinquishingFieldNames));
                    SetLastValues(lastValues, currentRow, distinquishingFieldNames);
                }
            }

            return newTable;
        }

        private static bool FieldValuesAreEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
        {
            bool match = true;

            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Uses object.Equals per field; DBNull.Value is a single instance, so two DBNull
                // values count as equal.
                if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]]))
                {
                    match = false;
                    break;
                }
            }
            return match;
        }

        private static DataRow CreateRowClone(DataRow sourceRow, DataRow newRow, string[] fieldNames)
        {
            foreach (string field in fieldNames)
            {
                newRow[field] = sourceRow[field];
            }
            return newRow;
        }

        private static void SetLastValues(object[] lastValues, DataRow sourceRow, string[] fieldNames)
        {
            for (int i = 0; i < fieldNames.Length; i++)
            {
                lastValues[i] = sourceRow[fieldNames[i]];
            }
        }
        #endregion

        public static DataTable GroupTable(DataTable sourceTable, GroupColumn[] groupColumns, string[] groupFieldNames, string resultTitle)
        {
			// Result columns come from the GroupColumn titles and types; reading DataType can
			// throw for a Group column whose source table or column is invalid.
			DataTable ret = new DataTable(resultTitle);
            foreach (GroupColumn col in groupColumns)
            {
                ret.Columns.Add(new DataColumn(col.Title, col.DataType));
            }

            // One row per distinct combination of the group fields, each becoming one result row.
            DataTable uniqueGroups = Distinct(sourceTable, groupFieldNames);

            foreach(DataRow uniqueRow in uniqueGroups.Rows)
            {
                DataRow target = ret.NewRow();

                ArrayList wc = new ArrayList();

                foreach (string s in groupFieldNames)
                {
                    string str = null;
                    Type t = uniqueGroups.Columns[s].DataType;
                    object val = uniqueRow[s];

                    // Each group value becomes a DataTable filter clause: a value equal to DB.Null
                    // gives "is NULL", strings are quoted with inner quotes doubled, so it's gives
                    // Title = 'it''s', DateTime values go between # signs, and other types are
                    // written with ToString, as in Id = 42.
                    if (val == DB.Null)
                        str = s + " is NULL";
                    else if (t == typeof(string))
                        str = s + " = '" + (val != null ? val.ToString().Replace("'", "''") : "") + "'";
                    else if (t == typeof(DateTime))
                        str = s + " = #" + (val != null ? val.ToString() : "") + "#";
                    else
                        str = s + " = " + (val != null ? val.ToString() : "");

                    wc.Add(str);
                }
                // Clauses are joined with and, giving a filter such as Title = 'A' and Id = 42.
                string filter = string.Join(" and ", (string[]) wc.ToArray(typeof (string)));
                DataRow[] rows = sourceTable.Select(filter);

                // Every GroupColumn folds every matching row into the same target, which is still
                // detached, so its columns start as DBNull for Sum and Count to detect.
                foreach (DataRow row in rows)
                {
                    foreach (GroupColumn col in groupColumns)
                    {
                        col.GetColumnValue(row, target);
                    }
                }
                ret.Rows.Add(target);
                ret.AcceptChanges();
            }

            return ret;
        }
    }

    /// <summary>
    /// Defines one output column of GroupTable: its title, how values are combined, and the source
    /// column they come from.
    /// </summary>
    public class GroupColumn
    {
        public enum AggregateType
        {
            Group=0,
            Sum=1,
            Count=2
        }

        private DataTable _src;
        private string _title;
        private string _sourcecolumnname;
        private bool _typefound = false;
        private Type _datatype;
        private AggregateType _type;

        protected DataTable SourceTable
        {
			get { return _src; }
        }
        public string Title
        {
            get { return _title; }
        }
        protected string SourceColumnName
        {
            get { return _sourcecolumnname; }
        }
        /// <summary>
        /// Computed once and cached: Sum is double, Count is int, and Group takes the source
        /// column's type, throwing if the table, name or column is missing.
        /// </summary>
        public Type DataType
        {
            get
            {
                if(!_typefound)
                {
                    if (Type == AggregateType.Sum)
                        _datatype = typeof(double);
                    else if (Type == AggregateType.Count)
                        _datatype = typeof(int);
                    else // AggregateType.Group
                    {
                        if (SourceTable == null)
                            throw new Exception("Source Table Is Not Valid");
                        if (SourceColumnName == null)
                            throw new Exception("Source Column Name Is Not Valid");

                        DataColumn dc = SourceTable.Columns[SourceColumnName];
                        if (dc == null)
                            throw new Exception("Source Table ('" + SourceTable.TableName + "') Missing Column ('" + SourceColumnName + "')");
                        _datatype = dc.DataType;
                    }
                    _typefound = true;
                }
                return _datatype;
            }
        }
        public AggregateType Type { get { return _type; } }

        public GroupColumn(DataTable src, AggregateType type, string title, string sourceColumnName)
        {
            _src = src;
            _type = type;
            _title = title;
            _sourcecolumnname = sourceColumnName;
        }

        public void GetColumnValue(DataRow SourceRow, DataRow TargetRow)
        {
            // A Group column is overwritten by each row, so the last row in the group supplies the
            // value.
            if (Type == AggregateType.Group)
                TargetRow[Title] = SourceRow[SourceColumnName];
            else if (Type == AggregateType.Sum)
            {
                // The first non-null value is copied as is; after that values are added as
                // doubles, so the source column must hold double values for the unboxing casts to
                // succeed. Rows 2.5, null, 1.5 give 2.5, then 2.5, then 4.0.
                if (TargetRow.IsNull(Title))
                    TargetRow[Title] = SourceRow[SourceColumnName];
                else
                {
                    if (!SourceRow.IsNull(SourceColumnName))
                        TargetRow[Title] = (double)TargetRow[Title] + (double)SourceRow[SourceColumnName];
                }
            }
            else //Type == AggregateType.Count
            {
                // Counts matching rows whatever the source value; three rows give 3.
                int i = 0;
                if (!TargetRow.IsNull(Title))
                    i = (int)TargetRow[Title];
                TargetRow[Title] = i + 1;
            }
        }
    }
}
