/*
 * Exposes one read-only boolean, StemPhrases, as configuration.
 */
namespace ElviRa.Utility
{
    public interface ISearchTermRewriterConfig {
        bool StemPhrases { get; }
    }
}
