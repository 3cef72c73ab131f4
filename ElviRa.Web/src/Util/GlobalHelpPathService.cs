/*
 * Turns a help topic into a community site URL using the first resolver, in the given order, that
 * accepts the topic.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models;

namespace ElviRa.Web.Util {
    public class GlobalHelpPathService : IHelpPathService {
        readonly IEnumerable<HelpLinkResolvers.IHelpContentResolver> _strategies;
        private readonly IUrlResolver _urlResolver;

        public GlobalHelpPathService(IUrlResolver urlResolver, IEnumerable<HelpLinkResolvers.IHelpContentResolver> strategies) {
            _urlResolver = urlResolver;
            _strategies = strategies;
        }

        public string HelpUrl(string topic) {
            // First throws InvalidOperationException when no resolver accepts the topic.
            var url = _strategies.First(s => s.IsResolvable(topic)).Resolve(topic);
            return _urlResolver.ContextualCommunitySiteUrl(url);
        }
    }
}
