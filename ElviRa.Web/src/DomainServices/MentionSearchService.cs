/*
 * Looks up candidates for an @-mention. FindOpenBaseAsset matches open assets by name or number,
 * and FindOpen matches people by name, nickname or email. Both turn the typed query into search
 * text the same way, and each query is ordered, capped at maxHits from the first row and asks for
 * no total count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ElviRa.Retrieval;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class MentionSearchService : IMentionSearchService {
        public MentionSearchService(IMappingBuilder mappingBuilder) {
            _mappingBuilder = mappingBuilder;
        }

        private string ProduceSearchText(string q) {
            var withoutAtSign = q.TrimStart('@');
            var isQuotedPhrase = _quotedPhraseRegex.IsMatch(withoutAtSign);
            return !isQuotedPhrase ? withoutAtSign + "*" : withoutAtSign;
        }

        public IEnumerable<T> FindOpenBaseAsset<T>(string q, int maxHits) where T : new() {
            // Okr is appended only here, so mention search also matches Okr numbers, which the
            // shared mentionable list leaves out.
            var assetTypesPlusOkr = SearchService.MentionableByNumberAssetTypes.Append("Okr");
            var propertiesOfInterest = new[] { "Name" }
                .Concat(
                    assetTypesPlusOkr.Select(assetType => assetType + ".Number")
                ).ToArray();
            return _mappingBuilder
                .For<T>()
                    .Find(propertiesOfInterest, ProduceSearchText(q))
                    .Where("IsInactive", false)
                    .OrderBy("ID", Order.Ascending)
                    .Paging(0, maxHits)
                    .WhereNot("AssetType", "ChangeSet")
                    .WhereNot("AssetType", "Member")
                    .WhereNot("AssetType", "TestRun")
                    .WhereNot("AssetType", "TestSuite")
                    .WhereNot("AssetType", "Message")
                    .WhereNot("AssetType", "Budget")
                    .WhereNot("AssetType", "Roadmap")
                    .WhereNot("AssetType", "BuildRun")
                    .WhereNot("AssetType", "Bundle")
                    .WhereNot("AssetType", "OkrSession")
                    .WhereNot("AssetType", "Topic")
                    .ExcludeTotalCount()
                    .Retrieve();
        }

        private static readonly string ActiveMemberOrCollaboratorFilterToken = "(Member.IsCollaborator='true'&Member.AssetState='209')|Member.AssetState!='128'";
        private static readonly string ActiveMemberFilterToken = "Member.AssetState!='128'";

        public IEnumerable<T> FindOpen<T>(string q, int maxHits) where T : new() {
            // The GuestCollaborators feature flag picks the member filter, and the wider token
            // also admits collaborators in one further asset state.
            var filterToken = VisibilityExtensions.IsFeatureVisible("GuestCollaborators")
                ? ActiveMemberOrCollaboratorFilterToken
                : ActiveMemberFilterToken;

            return _mappingBuilder
                .For<T>()
                .Find(new[] { "Name", "Member.Nickname", "Email" }, ProduceSearchText(q))
                .Filter2Token(filterToken)
                .OrderBy("Name", Order.Ascending)
                .Paging(0, maxHits)
                .ExcludeTotalCount()
                .Retrieve();
        }

        private readonly IMappingBuilder _mappingBuilder;
        /// <summary>
        /// Matches text that ends in a double-quoted run, where a doubled quote inside counts as a
        /// literal quote; the start is not anchored, so only the ending decides.
        /// </summary>
        private readonly Regex _quotedPhraseRegex = new Regex(@"""(?:[^""]|"""")*""$", RegexOptions.Compiled);
    }
}
