/*
 * Tag operations within a named field: search for matching tags, merge several tags into one,
 * remove tags, and list all tags or look one up by name. It also reads and upserts tag colors and
 * logs in with a ticket.
 */
using System.Collections.Generic;
using ElviRa.Security;

namespace ElviRa
{
    public interface ITagApiService
    {
        IEnumerable<Tag> SearchForTagsContaining(string searchTerm, string field);
        void Merge(IEnumerable<string> mergeFrom, string mergeTo, string field);
        void Remove(IEnumerable<string> removeData, string field);
        IDictionary<string, TagResult> GetAllTags(string field);
        void LogIn(Ticket ticket);
        TagResult GetTagWithName(string tag, string field);
        IDictionary<string, string> GetTagColors(IEnumerable<string> tags);
        void UpsertColor(string tag, string colorName);
    }
}
