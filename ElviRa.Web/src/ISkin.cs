/*
 * Resolves skin paths for images, SVG images, the SVG bundle, and style sheets.
 */
namespace ElviRa.Web;

public interface ISkin
{
    string ResolveImage(string filename);
    string ResolveSvgImage(string name);
    string ResolveSvgBundle();
    string ResolveStyleSheet(string file);
}
