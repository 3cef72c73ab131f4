/*
 * Deletability for capacity assets reuses CanonicalIsDeletable unchanged, adding no members.
 */
namespace ElviRa.Domain.Calculations
{
	public class CapacityIsDeletable : CanonicalIsDeletable {}
}
