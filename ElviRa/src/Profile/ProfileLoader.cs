/*
 * Base for sources that push stored profile values, each with its path, into a callback.
 */
namespace ElviRa.Profile
{
    public abstract class ProfileLoader
    {
        public delegate void LoadValueDelegate(ProfilePath path, string value);
        public abstract void Load(LoadValueDelegate loadValue);
    }
}
