/*
 * Carries new begin and end dates for one scope, identified by its Oid token.
 */
namespace ElviRa.Web.DomainServices.Scopes
{
    public class ScopeDatesModel
    {
        public string ScopeOidToken { get; set; }
        
        public System.DateTime? BeginDate { get; set; }
        
        public System.DateTime? EndDate { get; set; }
    }
}
