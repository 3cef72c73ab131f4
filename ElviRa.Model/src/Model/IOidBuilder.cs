/*
 * Builds oids from tokens, with a separate Try variant.
 */
namespace ElviRa.Model
{
    public interface IOidBuilder
    {
        Oid BuildOidWith(string token);
        Oid TryBuildOidWith(string token);
    }
}
