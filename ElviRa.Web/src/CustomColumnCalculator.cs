/*
 * Custom column contract: it adjusts a query, names the attributes it needs, and computes a value
 * for each asset.
 */
namespace ElviRa.Web;

public interface CustomColumnCalculator
{
    void ModifyQuery(IQuery2 query);
    AttributeSelection GetNeededAttributes();
    object Calculate(Asset asset);
}
