/*
 * A wizard step's hooks: activation check, form creation, and proceed callbacks with an out
 * message.
 */
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface IStep
	{
		bool PreActivate();
		Form GetForm(bool isBackValid);
		bool Proceeding(out string message);
		void Proceeded();
	}
}
