namespace ElviRa.Web.Filters {
    /// <summary>
    /// Marks a filter renderer that the client shows as a direct on/off selection rather than as
    /// a lookup.
    /// </summary>
    public interface IClientDirectSelectionFilter {
    }
}
