/*
 * Reads and writes one boolean visibility value per NamedFeature.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Visibility
{
	public interface INamedFeatureVisibilityStore
	{
		bool Read(NamedFeature namedFeature);
		void Write(NamedFeature namedFeature, bool value);
	}
}
