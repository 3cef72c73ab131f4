/*
 * Maps a service name to its options by resolving an options type from the resolver on each call;
 * "commitstream" and "configuration" share CommitStreamOptions.
 */
using ElviRa.ServiceLocator;

namespace ElviRa.Web.PlatformServices
{
    public class ResolvingServiceMap : IServiceMap
    {
        private readonly IResolver _resolver;

        public ResolvingServiceMap(IResolver resolver)
        {
            _resolver = resolver;
        }

        public ServiceOptions Lookup(string service)
        {
            // Names must match exactly and case-sensitively. Any other name returns null, which
            // ForwardRequest reports as an invalid service.
            switch (service) {
                case "commitstream":
                case "configuration":
                    return _resolver.Resolve<CommitStreamOptions>();
                case "llm":
                    return _resolver.Resolve<LlmServiceOptions>();
                case "markdown":
                    return _resolver.Resolve<MarkdownServiceOptions>();
                default:
                    return null;
            }
        }
    }
}
