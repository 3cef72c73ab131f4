/*
 * Precomputes counts and sums of one value column of a DataView for every rollup combination of
 * groups of dimension columns. Summarize reads each row's value and dimension values. RollupMatrix
 * expands the dimension values into all coordinates in which trailing positions of each group are
 * replaced by "all", and the Value stored for each such coordinate accumulates the row. GetValue
 * afterwards is a plain lookup that returns null for a coordinate no row reached. The field-name
 * constructors first turn names into column indexes and then take the same path as the index
 * constructors.
 */
using System;
using System.Collections;
using System.Data;

namespace ElviRa.Web.Util
{
    /// <summary>
    /// Summary description for DataSummary.
    /// </summary>
    public class DataSummary : Summary
    {
        /// <summary>
        /// Maps each Coordinate to its accumulated Value. Coordinate equality and hashing go by its
        /// text form.
        /// </summary>
        private Hashtable _store = new Hashtable();

        public class Value : Summary.Value
        {
            public void Add(double item)
            {
                _count++;
                _countvalid++;
                _sum += item;
            }

            /// <summary>
            /// Only doubles and floats add to the sum and the valid count. Any other item, DBNull
            /// included, raises only the total count, so Count minus CountValid is the number of
            /// non-numeric items at that coordinate.
            /// </summary>
            public void Add(object item)
            {
                //sum over only valid doubles
                if (item is double)
                    Add((double)item);
                else if (item is float)
                    Add(Convert.ToDouble((float)item));
                else _count++;
            }
        }

        public DataSummary(DataView data, string valuefield, string[][] dimfields) :
            this(data, valuefield, dimfields, valuefield)
        {
        }

        public DataSummary(DataView data, int valuecol, int[][] dimcols) :
            this(data, valuecol, dimcols, data.Table.Columns[valuecol].ColumnName)
        {
        }

        public DataSummary(DataView data, string valuefield, string[][] dimfields, string name) :
            base(name)
        {
            int valuecol = ConvertFieldNameToColumnIndex(valuefield, data);
            // IndexOf yields -1 for an unknown name, and for the value column that case is
            // rejected here.
            if (valuecol == -1)
                throw new Exception("Invalid Value Column '" + valuefield + "'");
            int[][] dimcols = ConvertFieldNamesToColumnIndexesArray(dimfields, data);
            Summarize(data, valuecol, dimcols);
        }

        public DataSummary(DataView data, int valuecol, int[][] dimcols, string name) :
            base(name)
        {
            Summarize(data, valuecol, dimcols);
        }

        private static int ConvertFieldNameToColumnIndex(string field, DataView data)
        {
            return data.Table.Columns.IndexOf(field);
        }

        private static int[] ConvertFieldNamesToColumnIndexes(string[] fields, DataView data)
        {
            int[] ret = new int[fields.Length];
            for (int i = 0; i < fields.Length; i++)
                ret[i] = ConvertFieldNameToColumnIndex(fields[i], data);
            return ret;
        }

        private static int[][] ConvertFieldNamesToColumnIndexesArray(string[][] fieldsarray, DataView data)
        {
            int[][] ret = new int[fieldsarray.Length][];
            for (int i = 0; i < fieldsarray.Length; i++)
                ret[i] = ConvertFieldNamesToColumnIndexes(fieldsarray[i], data);
            return ret;
        }

        private void Summarize(DataView data, int valuecol, int[][] dimcols)
        {
            int arraylen = dimcols.Length;
            // One coordinate buffer is reused for every row. This works because each Tuple turns
            // its positions into a string as soon as it is built, so a later row overwrites
            // nothing already stored.
            object[][] coords = new object[arraylen][];
            for (int j = 0; j < arraylen; j++)
                coords[j] = new object[dimcols[j].Length];
            foreach (DataRowView row in data)
            {
                object val = row[valuecol];
                ExtractCoordinates(row, dimcols, coords);
                Insert(val, coords);
            }
        }

        private void ExtractCoordinates(DataRowView row, int[][] dimcols, object[][] coords)
        {
            for (int i = 0; i < dimcols.Length; i++)
            {
                int[] cols = dimcols[i];
                for (int j = 0; j < cols.Length; j++)
                    coords[i][j] = row[cols[j]];
            }
        }

        private void InsertExactly(object amount, Coordinate coords)
        {
            // The Hashtable indexer gives null for an absent key, so the first row that reaches a
            // coordinate creates its Value.
            Value value = (Value)_store[coords];
            if (value == null)
                _store[coords] = value = new Value();
            value.Add(amount);
        }

        private void Insert(object value, object[][] coords)
        {
            // Each row is added once per rollup coordinate. One group of two columns with values
            // a1 and b1 gives (all,all), (a1,all) and (a1,b1). A second group of one column
            // doubles that, to six coordinates per row.
            RollupMatrix mat = new RollupMatrix(coords);
            foreach (Coordinate coord in mat)
                InsertExactly(value, coord);
        }

        public override Summary.Value GetValue(Coordinate coords)
        {
            return (Value)_store[coords];
        }
    }
}
