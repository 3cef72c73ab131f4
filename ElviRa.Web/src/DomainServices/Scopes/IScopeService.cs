/*
 * Applies a batch of scope date changes in one call.
 */
namespace ElviRa.Web.DomainServices.Scopes {
    using System.Collections.Generic;

    public interface IScopeService {
        void UpdateDates(List<ScopeDatesModel> updates);
    }
}
