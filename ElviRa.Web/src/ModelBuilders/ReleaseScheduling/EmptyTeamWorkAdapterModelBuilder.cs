/*
 * Builds EmptyTeamWorkAdapter models for a set of team tokens. The constructor converts each token
 * to an Oid. Build either returns an empty sequence or queries the mapping builder for matching
 * records that are not dead.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Retrieval;


namespace ElviRa.Web.ModelBuilders.ReleaseScheduling {
    public class EmptyTeamWorkAdapterModelBuilder : IBuildAViewModel<IEnumerable<EmptyTeamWorkAdapter>> {
        private readonly IEnumerable<Oid> _teamOidTokens;
        private readonly IMappingBuilder _mappingBuilder;

        public EmptyTeamWorkAdapterModelBuilder(IEnumerable<string> teamOidTokens, IMappingBuilder mappingBuilder) {
            // Select is lazy, so the tokens are converted again each time the sequence is
            // enumerated, which happens twice in Build.
            _teamOidTokens = teamOidTokens.Select(token => Helper.ToOid(token));
            _mappingBuilder = mappingBuilder;
        }

        public IEnumerable<EmptyTeamWorkAdapter> Build() {
            // Returning early means no query is issued with an empty ID list.
            if (!_teamOidTokens.Any()) return Enumerable.Empty<EmptyTeamWorkAdapter>();
            return _mappingBuilder.For<EmptyTeamWorkAdapter>().Where("ID", _teamOidTokens.ToList()).WhereNotDead().Retrieve();
        }
    }
}
