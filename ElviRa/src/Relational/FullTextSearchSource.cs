/*
 * Describes a full-text search over one column of a table as a keyed source: it holds the table,
 * column and raw pattern, reports SourceType.FullTextSearch and gives KEY as its key column.
 */
using System;

namespace ElviRa.Relational
{
    /// <summary>
    /// This source type uses the KEY virtual column IN ALL /CAPITALS/.
    /// </summary>
    public class FullTextSearchSource : IKeyedSource, Source
    {
        private const string _keyColumn = "KEY";
        public readonly String TableName;
        public readonly String Column;
        public readonly String RawPattern;

        public string KeyColumn
        {
            get { return _keyColumn; }
        }

        /// <summary>
        /// Internal, so only code in the same assembly creates these sources.
        /// </summary>
        internal FullTextSearchSource(String tableName, String column, String rawPattern)
        {
            TableName = tableName;
            Column = column;
            RawPattern = rawPattern;
        }

        SourceType Source.SourceType
        {
            get { return SourceType.FullTextSearch; }
        }
    }
}
