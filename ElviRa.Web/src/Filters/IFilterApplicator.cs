using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters {
    /// <summary>
    /// This interface takes care of all custom filtering logic that can't be handled by the query.
    /// </summary>
    public interface IFilterApplicator : IQueryModifier {
        /// <summary>
        /// As each cookie is turned into a resolver, the cookie's value is handed to the applicator, thus telling it what 
        /// the current resolver value is. If true is returned, the applicator will be hooked up to that resolver.
        /// </summary>
        /// <param name="term">The term</param>
        /// <returns>true if the term is of interest</returns>
        bool TryToSaveToResolver(QueryFilter.Term term);
        /// <summary>
        /// Ask the applicator if it can handle a term that is passed in. If it can, return true 
        /// </summary>
        /// <param name="term">The term</param>
        /// <returns>whether the applicator can handle the term</returns>
        bool CanApplyTerm(QueryFilter.Term term);
        /// <summary>
        /// Derive the resolver key based on the query term.
        /// </summary>
        /// <param name="term">the query filter term</param>
        /// <returns>the resolver key</returns>
        string GetResolverKey(QueryFilter.Term term);
        
        /// <summary>
        /// When false, callers should not apply this applicator.
        /// </summary>
        bool IsValid { get; }
        string Name { get; }
        /// <summary>
        /// True when applying this applicator changes the query context and not only the filter
        /// terms.
        /// </summary>
        bool MutatesContext { get; }
        /// <summary>
        /// Clears the resolver value that was saved through TryToSaveToResolver.
        /// </summary>
        void ResetResolver();
    }
}
