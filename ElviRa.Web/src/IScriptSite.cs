/*
 * Collects client scripts for a page and renders them: used classes, scripts, files, CSS, arrays,
 * dictionaries and catalogs. One-time registrations are addressed by a script key, and one
 * overload takes a Func<object> that produces the value. RegisterArray also has an overload with a
 * unique flag.
 */
using System;
using ElviRa.Web.Controls;

namespace ElviRa.Web;

public interface IScriptSite : IRenderable
{
    void Uses(string jsclassname);

    void RegisterScript(string code);
    void RegisterScript(string code, object value);
    void RegisterScript(string code, params object[] values);
    /// <summary>
    /// Registers a script as isolated, with no value arguments.
    /// </summary>
    void RegisterIsolatedScript(string code);

    void RegisterOneTimeScript(string scriptkey, string code, object value);
    void RegisterOneTimeScript(string scriptkey, string code, params object[] values);
    void RegisterOneTimeScript(string scriptkey, string code, Func<object> func);

    void RegisterFile(string url);

    void NeedCss(string css);

    void RegisterArray(string scriptkey, object value, string code);
    void RegisterArray(string scriptkey, object value, string code, bool unique);

    void RegisterDictionary(string scriptkey, string key, object value, string code);
    void RegisterCatalog(string scriptkey, string key, object value, string code);
}
