/*
 * Extends the plan summary with owner and project pick lists plus update and cancel URLs.
 */
namespace ElviRa.Web.Models
{
    public class PlanEditingModel : PlanSummaryModel
    {
        public PickList Owner { get; private set; }
        public string UpdateURL { get; set; }
        public PickList Project { get; private set; }
        public string CancelUrl { get; set; }

        public PlanEditingModel()
        {
            // Both lists are created here and have private setters, keyed by the attribute names
            // "Owner" and "Scope".
            Owner = new PickList("Owner");
            Project = new PickList("Scope");
        }
    }
}
