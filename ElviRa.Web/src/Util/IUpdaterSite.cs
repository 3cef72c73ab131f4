/*
 * Registers an updater value against either a Web Forms control or an id string.
 */
using System.Web.UI;

namespace ElviRa.Web.Util
{
	public interface IUpdaterSite
	{
		void RegisterUpdater(Control ctrl, string value);
		void RegisterUpdater(string id, string value);
	}
}
