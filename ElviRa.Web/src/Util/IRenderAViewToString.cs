/*
 * Turns views into strings, either from a relative view path or from a Razor file path with
 * ViewData or a typed model.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Util
{
    public interface IRenderAViewToString
    {
        string RenderToString(string viewRelativePath, object model);
        string GetRazorViewAsString(ViewDataDictionary model, string filePath);
        string GetRazorViewAsString<T>(T model, string filePath);
    }
}
