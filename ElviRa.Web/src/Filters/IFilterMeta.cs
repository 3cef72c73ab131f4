namespace ElviRa.Web.Filters {
    /// <summary>
    /// This interface describes the set of filterable fields that are available to a filter panel.
    /// If the filter panel is for Backlog Items, for example, then all of the BacklogItem fields would
    /// be available (and possibly the fields that the ownership relation points to as well, if the
    /// metabase was configured that way).
    /// </summary>
    public interface IFilterMeta : IFilterApplicatorRetriever, IFilterItemRetriever {
        /// <summary>
        /// GetResolver expects the name to exist, while TryGetResolver is the form to use when it
        /// may not.
        /// </summary>
        IFilterResolver GetResolver(string name);
        IFilterResolver TryGetResolver(string name);
        IFilterModifier GetModifier(string name);
        /// <summary>
        /// The name of the context.
        /// </summary>
        string Context { get; }
        /// <summary>
        /// Returns the same filter meta set to the given context name.
        /// </summary>
        IFilterMeta WithContext(string context);
        /// <summary>
        /// Turns resolver names into keys scoped to Context.
        /// </summary>
        IResolverKeyGenerator ResolverKeyGenerator { get; }
    }
}
