/*
 * Asset types a search can target; AllItems is first, so it is the default value.
 */
namespace ElviRa.Web;

public enum SearchRequestAssetType
{
    AllItems,
    Story,
    Defect,
    TestSet,
    Task,
    Test,
    Request,
    Issue,
    Epic,
    RegressionTest
}
