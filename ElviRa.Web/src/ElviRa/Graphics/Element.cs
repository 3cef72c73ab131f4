/*
 * Contract for items that draw themselves onto a GDI+ Graphics surface.
 */
using System.Drawing;

namespace ElviRa.Graphics {
	public interface Element {
		void Draw(System.Drawing.Graphics g);
	}
}
