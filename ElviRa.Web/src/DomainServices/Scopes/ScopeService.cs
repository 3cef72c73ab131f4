/*
 * Applies date updates to scopes, saving each scope separately through IServices. Scopes that do
 * not exist, are deleted, or already have an end date are skipped. A stored end date is one day
 * after the date that was sent.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices.Scopes
{
    public class ScopeService : IScopeService
    {
        private readonly IServices _services;

        public ScopeService(IServices services)
        {
            this._services = services;
        }

        public void UpdateDates(List<ScopeDatesModel> updates)
        {
            foreach (var update in updates)
            {
                var oid = Helper.ToOid(update.ScopeOidToken);
                // ConsiderDeleted = false leaves deleted scopes out, so they give no asset and are
                // skipped.
                var query = new Query2(oid) { Selection = new AttributeSelection("EndDate,BeginDate", oid.AssetType), ConsiderDeleted = false };
                var scope = this._services.Retrieve(query).GetOnlyAsset();
                if (scope != null)
                {
                    // A scope that already has an end date is skipped entirely: its begin date is
                    // not changed either. The "as" cast turns a null attribute value into an empty
                    // DateTime?.
                    if ((scope.GetAttributeValue("EndDate") as System.DateTime?).HasValue)
                    {
                        continue;
                    }

                    var beginDate = update.BeginDate;
                    if (beginDate != null)
                    {
                        scope.SetAttributeValue("BeginDate", beginDate.Value);
                    }

                    var endDateValue = update.EndDate;
                    if (endDateValue != null)
                    {
                        var endDate = endDateValue.Value;
                        // The sent end date plus one day is stored; for example, an end date of
                        // day 10 is saved as day 11.
                        scope.SetAttributeValue("EndDate", endDate.AddDays(1));
                    }

                    // The scope is saved even when the update contains neither date.
                    this._services.Save(scope);
                }
            }
        }
    }
}
