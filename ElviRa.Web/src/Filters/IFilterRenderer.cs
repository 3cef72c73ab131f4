namespace ElviRa.Web.Filters {
    /// <summary>
    /// A documentation effort to separate out one of the many jobs of an IFilterResolver and an IFilterControl.  This might be useful to make them take a renderer in the constrcutor instead.
    /// </summary>
    public interface IFilterRenderer {
        /// <summary>
        /// Builds the control for a resolver, with the script to be written out through scriptsite.
        /// </summary>
        IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode);
        /// <summary>
        /// When true, the default value is shown in the panel.
        /// </summary>
        bool DisplayDefault { get; }
        bool HasQuickLookupAction { get; }
    }
}
