/*
 * Immutable pair of a table name and the count of completed work reported for it.
 */
namespace ElviRa.Morpheus
{
    public class ProgressEventArgs
    {
        public readonly string TableName;
        public readonly long Complete;

        public ProgressEventArgs(string tableName, long complete)
        {
            TableName = tableName;
            Complete = complete;
        }
    }
}
