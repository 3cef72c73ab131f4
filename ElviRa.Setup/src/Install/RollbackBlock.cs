/*
 * Runs the #Rollback_Begin, #Rollback_Drop and #Rollback_Apply procedures at execute, commit and
 * rollback, in that order.
 */
namespace ElviRa.Setup.Install
{
	public class RollbackBlock : InstallSql
	{
		public RollbackBlock(object cnobj)
			: base("exec #Rollback_Begin", "exec #Rollback_Drop", "exec #Rollback_Apply", null, cnobj, null) { }
	}
}
