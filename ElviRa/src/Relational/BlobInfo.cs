/*
 * Immutable record of one blob: its table, column, integer ID, untyped handle and size, all set
 * when it is built.
 */
namespace ElviRa.Relational
{
	public class BlobInfo
	{
		public readonly string TableName;
		public readonly string ColumnName;
		public readonly int ID;
		public readonly object Handle;
		public readonly int Size;

		public BlobInfo(string tablename, string columnname, int id, object handle, int size)
		{
			TableName = tablename;
			ColumnName = columnname;
			ID = id;
			Handle = handle;
			Size = size;
		}
	}
}
