/*
 * Resolves T from the global service locator on each call instead of holding an instance.
 */
namespace ElviRa.Shared
{
    internal class LocatorFor<T> : Utility.ILocatorFor<T>
        where T : class
    {
        public T Resolve()
        {
            return ServiceLocator.Locator.Resolve<T>();
        }
    }
}
