/*
 * Base for items that carry the "multiselectexecute" scheme together with an action name.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MultiselectExecuteActionItem : SchemedActionItem
    {
        private const string Scheme = "multiselectexecute";

        protected MultiselectExecuteActionItem(string action) : base(Scheme, action) { }
    }
}
