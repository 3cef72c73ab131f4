/*
 * Sets the DataModified flag to true only when no non-null value is already stored under that key.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
	internal static class ChangeMarker
	{
		internal static void MarkDataChanged(IDictionary parms)
		{
			if (parms["DataModified"] == null)
			{
				parms["DataModified"] = true;
			}
		}
	}
}
