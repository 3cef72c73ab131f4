/*
 * Carries the OID of an updated plan.
 */
namespace ElviRa.Web.Models
{
    public class UpdateSuccessModel
    {
        public string PlanOid { get; set; }
    }
}
