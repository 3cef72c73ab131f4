/*
 * Computes target image dimensions. Without aspect ratio it returns a maxSize square. With aspect
 * ratio the longer side becomes maxSize and the other side scales in proportion and is truncated,
 * so 400x300 at 200 gives 200x150.
 */
using System.Drawing;

namespace ElviRa.Web.Util
{
    public static class SizeExtensions
    {
        public static Size Scale(this Size originalSize, int maxSize, bool keepAspectRatio)
        {
            if(!keepAspectRatio)
            {
                return new Size(maxSize, maxSize);
            }
            var max = originalSize.Width > originalSize.Height ? originalSize.Width : originalSize.Height;
            float ratio = maxSize / (float)max;
            var width = originalSize.Width * ratio;
            var height = originalSize.Height * ratio;

            return new Size((int)width, (int)height);
        }
    }
}
