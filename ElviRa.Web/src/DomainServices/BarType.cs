/*
 * Bar kinds: none, Swag, or estimate.
 */
namespace ElviRa.Web.DomainServices;

public enum BarType
{
    None,
    Swag,
    Estimate
}
