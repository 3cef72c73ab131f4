using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Image = System.Drawing.Image;
using System.Drawing;
using System.Drawing.Imaging;
using V1 = ElviRa.Web;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// Produces a resized copy of an uploaded image.
	/// </summary>
	public interface IImageProcessor
	{
		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <param name="inputStream">The input stream.</param>
		/// <param name="sizeTo">The size to resize the image to.</param>
		/// <param name="contentType">Type of the content.</param>
		/// <param name="keepAspectRatio">if set to <c>true</c> then keep aspect ratio.</param>
		/// <returns>The resized image.</returns>
		Stream ResizeImage( Stream inputStream, int sizeTo, string contentType, bool keepAspectRatio );
	}
}
