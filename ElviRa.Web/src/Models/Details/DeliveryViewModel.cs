/*
 * Groups four relation slots for change sets, build runs, bundles and deliveries; it holds no
 * logic.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;
using ElviRa.Web.Models.UI;


using ElviRa.ServiceLocator;
using ElviRa.Localization;

namespace ElviRa.Web.Models.Details
{
    public class DeliveryViewModel
    {
        public RelationViewModel ChangeSets { get; set; }
        public RelationViewModel BuildRuns { get; set; }
        public RelationViewModel Bundles { get; set; }
        public RelationViewModel Deliveries { get; set; }
    }
}
