/*
 * Each record writes itself to a TextWriter through Render.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public interface IMPXRecord
	{
		void Render( TextWriter writer );
	}
}
