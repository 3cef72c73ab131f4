/*
 * An install sequence whose transaction failure message tells the user to run setup again.
 */
namespace ElviRa.Setup.Install
{
	public class PostTransactionInstallSequence : InstallSequence
	{
		public PostTransactionInstallSequence(string description) : base(description) {}

		protected override string TransactionFailureMessage
		{
			get { return "An error occurred during execution; you will need to run setup again."; }
		}
	}
}
