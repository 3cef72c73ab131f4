/*
 * String extensions that turn a file or resource name into a URL. Scripts and stylesheets go under
 * the static path with "?v=" and the version string appended; "site.css" becomes StaticPath +
 * "css/site.css?v=" + version. Images and SVGs are resolved through the current skin, and other
 * resources get the resource path as a prefix.
 */
namespace ElviRa.Web.Helpers
{
    public static class PathHelpers
    {
        public static string ResourcePath(this string resource)
        {
            return Global.ResourcePath + resource;
        }

        public static string JSPath(this string fileName)
        {
            return Global.StaticPath + string.Format("scripts/{0}?v={1}", fileName, Helper.VersionString);
        }

        public static string ImagePath(this string fileName)
        {
            return Global.Skin.ResolveImage(fileName);
        }

        public static string SvgPath(this string name)
        {
            return Global.Skin.ResolveSvgImage(name);
        }

        public static string CssPath(this string sheet)
        {
            return Global.StaticPath + string.Format("css/{0}?v={1}", sheet, Helper.VersionString);
        }
    }
}
