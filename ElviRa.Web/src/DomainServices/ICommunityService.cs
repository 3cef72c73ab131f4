/*
 * Declares community operations: listing communities with an optional count, reading one community
 * or its topic summaries, creating a community from a name and purpose (which returns a string
 * id), updating it from a dictionary, deleting it, and adding or removing followers by arrays of
 * member Oids.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.CommunityOfPractice;

namespace ElviRa.Web.DomainServices
{
    public interface ICommunityService
    {
        IEnumerable<Community> GetCommunities(int? count = null);

        IEnumerable<TopicSummary> GetTopicsForCommunity(string oidToken);

        Community GetCommunity(string oidToken);

        string CreateCommunity(string name, string purpose);

        void DeleteCommunity(string oidToken);

        void UpdateCommunity(string oidToken, IDictionary<string, object> updates);

        void AddFollowers(string oidToken, string[] memberOids);

        void RemoveFollowers(string oidToken, string[] memberOids);
    }
}
