/*
 * Gets and sets a profile value as a string by path.
 */
namespace ElviRa.Profile
{
    public interface IProfileStore
    {
        string GetValue(ProfilePath path);
        void SetValue(ProfilePath path, string value);
    }
}
