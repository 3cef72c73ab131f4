/*
 * Grants the regression-testing asset types, pages and the RegressionTesting name. The Enterprise
 * and Team managers deny these same names.
 */
using ElviRa.Licensing.Managers;

namespace ElviRa.Licensing.Features
{
    internal sealed class RegressionTesting : FeatureBase 
	{
        public RegressionTesting() 
		{
            _grantedLicenses.Add(LicenseDimension.AssetType, new[] { "RegressionPlan", "RegressionTest", "RegressionSuite", "Environment", "TestSet" });
            _grantedLicenses.Add(LicenseDimension.MenuItem, new[] { "RegressionTestPage", "RegressionPlanningPage" });
            _grantedLicenses.Add(LicenseDimension.Named, new[] { "RegressionTesting" });
        }
    }
}
