/*
 * Gives positional access to properties: names and values are read by index, and Count bounds the
 * index range.
 */
namespace ElviRa.Morpheus.Utility
{
	public interface Properties
	{
		int Count { get; }
		string GetName(int index);
		object GetValue(int index);
	}
}
