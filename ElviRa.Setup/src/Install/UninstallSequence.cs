using System;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
	/// <summary>
	/// Sequence of uninstall steps. _Commit and _Rollback add no work of their own, and
	/// ExecuteTransacted is routed to plain Execute. A null description falls back to "Multiple
	/// uninstallation steps".
	/// </summary>
	public class UninstallSequence : SequenceBase
	{
		public UninstallSequence()
			: this(null, null) { }

		public UninstallSequence(string description, Func<bool> condition)
			: base(description ?? "Multiple uninstallation steps", condition) { }

		protected override void _Execute(ProgressMonitor monitor)
		{
			ExecuteStepsTransacted(monitor);
		}

		protected override void _Commit(ProgressMonitor monitor) { }
		protected override void _Rollback(ProgressMonitor monitor) { }

		public override void ExecuteTransacted(ProgressMonitor monitor)
		{
			Execute(monitor);
		}
	}
}
