/*
 * Contract for deleting records, reporting the outcome as an int.
 */
namespace ElviRa.Morpheus.Sql
{
	public interface IDeletableRecords
	{
		int Delete();
	}
}
