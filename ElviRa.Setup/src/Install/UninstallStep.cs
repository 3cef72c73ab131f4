using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
	/// <summary>
	/// Base for single-step uninstall actions. Commit and Rollback are sealed no-ops, so all the
	/// work must happen in Execute, which ExecuteTransacted calls directly.
	/// </summary>
	public abstract class UninstallStep : InstallStep
	{
		public override int StepCount
		{
			get { return 1; }
		}
		public sealed override void Commit(ProgressMonitor monitor) { }
		public sealed override void Rollback(ProgressMonitor monitor) { }
		public override void ExecuteTransacted(ProgressMonitor monitor)
		{
			Execute(monitor);
		}
	}
}
