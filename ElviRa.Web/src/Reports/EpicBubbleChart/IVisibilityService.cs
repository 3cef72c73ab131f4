/*
 * Answers whether an attribute definition is visible within the scope identified by an Oid.
 */
namespace ElviRa.Web.Reports.EpicBubbleChart;

public interface IVisibilityService
{
    bool IsVisibleInScope(IAttributeDefinition item, Oid scopeOid);
}
