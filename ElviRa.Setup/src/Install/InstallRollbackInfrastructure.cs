/*
 * Queues each batch of the embedded Rollback.sql resource as its own SQL step.
 */
using System.Resources;

namespace ElviRa.Setup.Install
{
	public class InstallRollbackInfrastructure : InstallSequence
	{
		public InstallRollbackInfrastructure(object cn)
			: base("Rollback infrastructure")
		{
			this.AddSqlResource(cn, "ElviRa.Setup.Install.Rollback.sql");
		}
	}
}
