namespace ElviRa.Web.Filters {
    /// <summary>
    /// One filterable field in a panel, joining a resolver to the control that displays it.
    /// </summary>
    public interface IFilterItem {
        /// <summary>
        /// Ask the renderer for a control that will work with the given resolver.  The created control should know how to read and write
        /// the shared current value of the resolver.
        /// </summary>
        /// <param name="scriptsite">The site that will render the appropriate script</param>
        /// <returns>An IFilterControl for this resolver</returns>
        IFilterControl GetControl(IScriptSite scriptsite);
        /// <summary>
        /// Same as the overload above, with changecode passed on to the control that is created.
        /// </summary>
        IFilterControl GetControl(IScriptSite scriptsite, string changecode);
        /// <summary>
        /// Check to see if the value has changed since the last time that this function was checked.
        /// </summary>
        /// <returns>true if the value has changed since this function was last called for the given resolver.
        /// Note that the first time this is called the value will be true.</returns>
        bool HasChanged();
        /// <summary>
        /// Cause the value to be reset to its default
        /// </summary>
        void ResetValue();

        /// <summary>
        /// Key of this item; IFilterItemRetriever looks items up by this name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Checks to if filter item is Boolean (aka checkbox)
        /// </summary>
        /// <returns>
        /// Returns true if filter item is type is checkbox or false if type is not checkbox.
        /// </returns>
        bool IsCheckbox { get; }
        string ResolverName { get; }
        string AttributeToken { get; }
        /// <summary>
        /// When set, this resolver may be shown by more than one renderer.
        /// </summary>
        bool AllowMultipleRenderersForSameResovler { get; set; }
        /// <summary>
        /// When true, applying this filter leaves the board as it is and does not refresh it.
        /// </summary>
        bool ShouldNotRefreshBoardOnApplyFilter { get; }
        /// <summary>
        /// Name of the client function to call once the filter has been applied.
        /// </summary>
        string CallbackFunctionOnApplyFilter { get; }
    }
}
