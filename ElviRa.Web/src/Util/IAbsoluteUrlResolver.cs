/*
 * Turns a URL string into an absolute Uri.
 */
using System;

namespace ElviRa.Web.Util
{
	public interface IAbsoluteUrlResolver
	{
		Uri GetAbsoluteUrl(string url);
	}
}
