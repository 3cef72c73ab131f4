/*
 * Base for actions built on the multiselectupdate scheme with a single attribute-value query.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public abstract class MultiselectUpdateActionItem : SchemedActionItem {
        private const string Scheme = "multiselectupdate";

        /// <summary>
        /// For example, Status and 5 yield "?Status=5"; both parts are inserted unescaped.
        /// </summary>
        protected MultiselectUpdateActionItem(string attributeDefinition, string value)
            : base(Scheme, string.Format("?{0}={1}", attributeDefinition, value)) {}
    }
}
