/*
 * Undeletes an asset given by oid token, and returns an AssetDetail for one.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices;

public interface IAssetRecoveryService
{
    void Undelete(string oidToken);
    AssetDetail AssetDetailFor(string oidToken);
}
