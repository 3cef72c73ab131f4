/*
 * IVisibility<T> checks an object within an ambit, while Visibility checks only the ambit and
 * exposes a cache key.
 */
using ElviRa.Domain;

namespace ElviRa.Web.Visibility
{
	public interface IVisibility<T>
	{
		bool IsVisible(T objective, Ambit ambit);
	}

	public interface Visibility
	{
		bool IsVisible(Ambit ambit);

		object CacheKey { get; }
	}
}
