/*
 * Shared holder for a form title and the last desktop position, handed to each wizard form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class FormInfo
	{
		public string FormTitle;
		public Point LastDesktopLocation;
	}
}
