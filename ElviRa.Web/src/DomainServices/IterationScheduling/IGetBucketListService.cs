/*
 * Returns bucket identifiers as strings for a schedule, with a flag controlling closed ones.
 */
namespace ElviRa.Web.DomainServices.IterationScheduling {
    using System.Collections.Generic;

    public interface IGetBucketListService {
        IEnumerable<string> GetBucketList(string schedule, bool showClosed);
    }
}
