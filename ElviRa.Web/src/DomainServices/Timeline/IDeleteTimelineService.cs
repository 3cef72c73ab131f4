/*
 * Deletes published items given their oids as strings.
 */
namespace ElviRa.Web.DomainServices.Timeline {
    using System.Collections.Generic;

    public interface IDeleteTimelineService {
        void DeletePublishedItems(List<string> Oids);
    }
}
