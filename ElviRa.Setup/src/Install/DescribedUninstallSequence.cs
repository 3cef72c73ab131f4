/*
 * An uninstall sequence that reports whatever description string it was constructed with.
 */
namespace ElviRa.Setup.Install
{
	public class DescribedUninstallSequence : UninstallSequence
	{
		private string _description;

		public override string Description
		{
			get { return _description; }
		}

		public DescribedUninstallSequence(string description)
		{
			_description = description;
		}
	}
}
