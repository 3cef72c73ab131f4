/*
 * Reads communities and topics through the mapping builder and writes them through IServices,
 * using the meta model to turn tokens into oids, asset types and operations. Writes to an existing
 * community build a StandardAsset from its oid, set or change only the named attributes, then
 * save. Creating uses a new asset with a null oid, and deleting runs the named Community.Delete
 * operation instead of saving.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.BlobStore;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.CommunityOfPractice;

namespace ElviRa.Web.DomainServices {
    public class CommunityService : ICommunityService {
        private readonly IMappingBuilder _mapping;
        private readonly IServices _services;
        private readonly IMetaModel _meta;

        public CommunityService(IMappingBuilder mapping, IServices services, IMetaModel meta) {
            _mapping = mapping;
            _services = services;
            _meta = meta;
        }

        public Community GetCommunity(string oidToken) {
            // All communities are retrieved and filtered in memory by comparing each Oid with the
            // token; no match gives null.
            return _mapping.For<Community>().Retrieve().FirstOrDefault(c => c.Oid.Equals(oidToken));
        }

        public IEnumerable<Community> GetCommunities(int? count = null) {
            // A null count returns every community; a count of 0 returns an empty sequence because
            // Take(0) yields nothing.
            return count.HasValue ? _mapping.For<Community>().Retrieve().Take(count.Value) : _mapping.For<Community>().Retrieve();
        }

        public IEnumerable<TopicSummary> GetTopicsForCommunity(string oidToken) {
            // Topics are those whose Communities include the token, newest modification first,
            // with Name breaking ties.
            return _mapping.For<TopicSummary>().Where("Communities", oidToken).OrderBy("ModifyDateUTC", Order.Descending).OrderBy("Name").Retrieve();
        }

        public void DeleteCommunity(string oidToken) {
            var operation = _meta.GetOperation("Community.Delete");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

        public string CreateCommunity(string name, string description) {
            // Oid.Null asks for a new asset rather than loading an existing one.
            var community = _services.GetNewAsset(_meta.GetAssetType("Community"), Oid.Null);
            community.SetAttributeValue("Name", name);
            community.SetAttributeValue("Description", description);
            
            // The token of the saved oid without its moment is returned so callers can address the
            // new community.
            return _services.Save(community).Momentless.Token;
        }

        public void UpdateCommunity(string oidToken, IDictionary<string, object> updates) {
            var asset = new StandardAsset(Oid.FromToken(oidToken, _meta));
            // An empty dictionary sets nothing, but the asset is still saved.
            updates.ForEach(update => asset.SetAttributeValue(update.Key, update.Value));
            _services.Save(asset);
        }

        public void AddFollowers(string oidToken, string[] memberOids) {
            var community = new StandardAsset(Oid.FromToken(oidToken, _meta));
            // Adds the members to the multi-valued Followers relation without replacing the
            // existing followers.
            community.AddAttributeValues("Followers", memberOids);
            _services.Save(community);
        }

        public void RemoveFollowers(string oidToken, string[] memberOids) {
            var community = new StandardAsset(Oid.FromToken(oidToken, _meta));
            community.RemoveAttributeValues("Followers", memberOids);
            _services.Save(community);
        }
    }
}
