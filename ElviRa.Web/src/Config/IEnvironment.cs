/*
 * Describes the running instance, read-only: hosting and trial flags, plus version, instance name,
 * edition, methodology, licence and identifier strings.
 */
namespace ElviRa.Web.Config;

public interface IEnvironment
{
	bool IsHosted { get; }
	bool IsTrial { get; }
    string Version { get; }
    string InstanceName { get; }
    string Edition { get; }
    string Methodology { get; }
    string LicensedTo { get; }
    string LicensedPurpose { get; }
    string PublicInstanceId { get; }
    string CustomerId { get; }
}
