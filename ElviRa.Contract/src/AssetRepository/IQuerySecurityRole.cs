namespace ElviRa.AssetRepository
{
    /// <summary>
    /// Pairs an attribute name with a value, matching the arguments of IFluentQueryBuilder.Include.
    /// </summary>
    public class InclusionTerm
    {
        public string AttributeName { get; set; }
        public object Value { get; set; }
    }
}

namespace ElviRa
{ 
    /// <summary>
    /// Result of an effective role lookup; Exists and Owner are reported separately from the role's
    /// OidToken.
    /// </summary>
    public interface IRole
    {
        string OidToken { get; }
        bool Owner { get; }
        bool Exists { get; }
    }
}

namespace ElviRa.AssetRepository
{
    /// <summary>
    /// Queries the effective security role of a member.
    /// </summary>
    public interface IQuerySecurityRole
    {
        /// <summary>
        /// Retrieve the effective role of a member within a scope.
        /// </summary>
        /// <param name="memberOidToken">The member</param>
        /// <param name="scopeOidToken">The scope</param>
        /// <returns>the effective role</returns>
        IRole GetEffectiveRole(string memberOidToken, string scopeOidToken);
    }
}
