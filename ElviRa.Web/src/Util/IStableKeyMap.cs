/*
 * A read-only indexer that maps a string index to a string.
 */
namespace ElviRa.Web.Util
{
	public interface IStableKeyMap
	{
		string this[string index] { get; }
	}
}
