/*
 * Exposes a time zone offset as a float, allowing fractional offsets.
 */
namespace ElviRa.Morpheus
{
	public interface Timezone
	{
		float Offset { get; }
	}
}
