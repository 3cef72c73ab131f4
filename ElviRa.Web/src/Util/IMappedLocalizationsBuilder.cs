/*
 * Builds an untyped state object from a set of localization keys.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Util
{
	public interface IMappedLocalizationsBuilder
	{
		object GetStateAtomShape(IEnumerable<string> keys);
	}
}
