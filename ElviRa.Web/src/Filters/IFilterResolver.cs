namespace ElviRa.Web.Filters {
    /// <summary>
    /// This provides a mechanism for tracking a filterable item.  For example, for a workitem filter panel
    /// there would be one IFilterResolver for each of the filterable fields.  For example, the "Status include closed"
    /// checkbox would have a IFilterResolver that had something like a list of distinct boolean-ish values (distinct 
    /// string tupples).  When the state of the resolver is checked via HasChanged(), this way, that could be compared
    /// against something.  GetValue would simply return the string as well as an oid, when in that state.  One resolver
    /// will be shared by many controls in many panels, so each panel would have its own copy of the resolver and therefore
    /// states.
    /// </summary>
    public interface IFilterResolver : IFilterValueLoader, IFilterValueSaver {
        /// <summary>
        /// Current value, which may still be pending and not yet applied.
        /// </summary>
        string LoadCurrentValue();
        /// <summary>
        /// Value that ResetValue returns the resolver to.
        /// </summary>
        string LoadDefaultValue();
        /// <summary>
        /// Cause the value to be reset to its default
        /// </summary>
        void ResetValue();
        /// <summary>
        /// Check to see if the value has changed since the last time that this function was checked.
        /// </summary>
        /// <returns>true if the value has changed since this function was last called for the given resolver.
        /// Note that the first time this is called the value will be changed from the default or from a previous
        /// value.</returns>
        bool HasChanged();
        /// <summary>
        /// Returns true if there is a pending change that hasn't yet been submitted to the 
        /// filter fetching code.  Or, if there isn't a pending change, returns true if the 
        /// value differs from the default.
        /// </summary>
        /// <returns>If this doesn't show up in the interface, then this should be true</returns>
        bool HasPending();
        /// <summary>
        /// The get/set key within the html form and cookies that this resolver is bound to.
        /// </summary>
        string Name { get;  }
        /// <summary>
        /// When true, the user may remove this filter from the applied set.
        /// </summary>
        bool IsRemovable { get; }
    }
}
