using System.Collections.Generic;
using System.Drawing;

namespace ElviRa.Graphics {
	/// <summary>
	/// A fixed-size picture: the background colour, then each added element painted in the order
	/// added.
	/// </summary>
	public class Canvas {
		private readonly int _width;
		private readonly int _height;
		private readonly Color _background;
		private readonly List<Element> _elements = new List<Element>();

		public Canvas(int width, int height, Color background) {
			_width = width;
			_height = height;
			_background = background;
		}

		public void AddElement(Element element) {
			_elements.Add(element);
		}

		public Bitmap ToBitmap() {
			var bitmap = new Bitmap(_width, _height);
			using (var g = System.Drawing.Graphics.FromImage(bitmap)) {
				g.Clear(_background);
				foreach (var element in _elements)
					element.Draw(g);
			}
			return bitmap;
		}
	}

	/// <summary>
	/// A rectangle filled with a tiled image, with a border drawn only when BorderSize is above 0.
	/// </summary>
	public class Rect : Element {
		public RectangleF Position { get; set; }
		public Image FillTexture { get; set; }
		public float BorderSize { get; set; }
		public Color BorderColor { get; set; }

		public void Draw(System.Drawing.Graphics g) {
			if (FillTexture != null) {
				using (var brush = new TextureBrush(FillTexture))
					g.FillRectangle(brush, Position);
			}
			if (BorderSize > 0) {
				using (var pen = new Pen(BorderColor, BorderSize))
					g.DrawRectangle(pen, Position.X, Position.Y, Position.Width, Position.Height);
			}
		}
	}
}
