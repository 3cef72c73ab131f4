/*
 * Builds a help URL from a topic string.
 */
using System;
using System.Xml.XPath;
using System.Web;
using ElviRa.Profile;

namespace ElviRa.Web.Util
{
	public interface IHelpPathService
	{
		String HelpUrl(String topic);
	}
}
