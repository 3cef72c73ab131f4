/*
 * An image control that passes its source to V1Image with "avatar" as the second argument.
 */
using System.Web.UI;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controls
{
	public class V1Avatar : V1Image
	{
		public V1Avatar(string src)
			: base(src, "avatar")
		{
		}
	}
}
