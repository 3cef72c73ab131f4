/*
 * Bare plan DTO with a scope token; its mapper supports only deletion.
 */
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public class RegressionPlan : DTO
    {
        public string ScopeOidToken { get; set; }
    }
}
