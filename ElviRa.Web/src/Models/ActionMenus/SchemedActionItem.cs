/*
 * Builds a fixed Href as scheme, colon, data; for example, "rank" and "Top.Page" give
 * "rank:Top.Page".
 */
namespace ElviRa.Web.Models.ActionMenus {
    public abstract class SchemedActionItem : MutateableActionItem {
        protected SchemedActionItem(string scheme, string data) : base(string.Format("{0}:{1}", scheme, data)) { }
    }
}
