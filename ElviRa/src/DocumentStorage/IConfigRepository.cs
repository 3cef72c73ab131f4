/*
 * Combines the global and personal config repositories and adds a string lookup by realm, key and
 * member id.
 */
namespace ElviRa.DocumentStorage
{
    public interface IConfigRepository : IGlobalConfigRepository, IPersonalConfigRepository
    {
        string RetrieveString(string typerealm, string key, int memberid);
    }
}
