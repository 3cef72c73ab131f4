using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    /// <summary>
    /// The key of a record, in the form of a tuple (for compound keys).
    /// </summary>
    internal class RecordKey
    {
        /// <summary>
        /// Columns stay in the given order; position i of the key matches position i of
        /// RelationKey.
        /// </summary>
        private readonly SelectColumn[] _selectcolumns;
        public RecordKey(params SelectColumn[] columns)
        {
            _selectcolumns = columns;
        }

        /// <summary>
        /// Create a child subquery key. Takes the parent key and adds new components.
        /// </summary>
        /// <param name="parent">The parent key</param>
        /// <param name="columns">Additional columns to key by.</param>
        public RecordKey(RecordKey parent, params SelectColumn[] columns)
        {
            // The child key holds the parent components first and then the new ones; with a
            // 2-column parent and 1 new column it has 3 columns.
            _selectcolumns = new SelectColumn[parent._selectcolumns.Length + columns.Length];
            System.Array.Copy(parent._selectcolumns, 0, _selectcolumns, 0, parent._selectcolumns.Length);
            System.Array.Copy(columns, 0, _selectcolumns, parent._selectcolumns.Length, columns.Length);
        }

        public int Count
        {
            get { return _selectcolumns.Length; }
        }

        public SelectColumn this[int index]
        {
            get { return _selectcolumns[index]; }
        }

        public DataColumn[] RelationKey(DataTable table)
        {
            DataColumn[] columns = new DataColumn[_selectcolumns.Length];
            for (int i = 0; i < _selectcolumns.Length; i++)
            {
                // Each column is looked up by its select index, so the DataTable must have been
                // filled by the statement that produced these select columns.
                columns[i] = table.Columns[_selectcolumns[i].Index];
            }
            return columns;
        }
    }
}
