/*
 * A feature that answers whether it is licensed for a license query.
 */
using ElviRa.Licensing.Managers;

namespace ElviRa.Licensing.Features
{
    public interface IFeature
    {
        bool IsLicensed(LicenseQuery query);
    }
}
