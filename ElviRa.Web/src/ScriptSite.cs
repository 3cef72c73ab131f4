/*
 * Collects JavaScript for a page and writes it out in one pass through Render. Register methods
 * append scriptlets to an ordered list. Keyed ones (one-time scripts, files, CSS, arrays,
 * dictionaries and catalogs) also go into one shared map, so a repeated key reuses the first
 * scriptlet, and all these key kinds can collide with each other. Array, dictionary and catalog
 * scriptlets hold a live collection that later calls keep filling, so their content is fixed only
 * when Render formats them. At render time each inline scriptlet containing a closing script tag
 * is moved to a cached external file, and consecutive inline scriptlets share one script block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    /// <summary>
    /// Contract for collecting page scripts; in the code strings, '#' marks where a value is
    /// written as a JavaScript expression.
    /// </summary>
    public interface IScriptSite : IRenderable {
        void Uses(string jsclassname);
        void RegisterScript(string code);
        void RegisterScript(string code, object value);
        void RegisterScript(string code, params object[] values);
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

    public class ScriptSite : IScriptSite, IRenderable {
        /// <summary>
        /// Maps class names passed to Uses to configuration types resolved through ServiceLocator;
        /// a name missing here is still recorded in the uses array but triggers no configuration.
        /// </summary>
        private static readonly IDictionary<string, Type> ScriptSiteConfiguration = new Dictionary<string, Type> {
            {"V1.AssetLookup", typeof(V1AssetLookupScriptSiteConfiguration)},
            {"V1.Backbone", typeof(V1BackboneScriptSiteConfiguration)},
            {"V1Next.Common.Filters.AssetLookupFilter", typeof(V1AssetLookupFilterScriptSiteConfiguration)},
            {"V1Next.Common.Filters.HighlightLookup", typeof(V1HighlightLookupScriptSiteConfiguration)},
            {"V1Next.Common.Filters.MyWorkOwnerLookupFilter", typeof(V1MyWorkOwnerLookupFilterScriptSiteConfiguration)},
            {"V1Next.entryPoints.AssetSummary.ActivityStream", typeof(V1AssetSummaryActivityStreamScriptSiteConfiguration)},
            {"V1.ActivityStream", typeof(V1ActivityStreamScriptSiteConfiguration)},
            {"V1.TeamRoom.TeamRoomView", typeof(V1TeamRoomTeamRoomViewScriptSiteConfiguration)},
            {"V1.Url", typeof(V1UrlScriptSiteConfiguration)},
            {"V1.Time", typeof(V1TimeScriptSiteConfiguration)}
        };

        /// <summary>
        /// Render opens at most one inline block at a time with this tag and closes it with EndTag.
        /// </summary>
        public static string BeginTag => "<script type=\"text/javascript\">";
        public static string EndTag => "</script>";

        /// <summary>
        /// The membership check runs before the name is added, so each listed name is configured
        /// once per ScriptSite, and Configure may register more scripts on this instance. The
        /// "_uses" array is created with top set, so its V1.UsesAll call goes to the front of the
        /// render order.
        /// </summary>
        public void Uses(string jsclassname) {
            if(!InternalHasValueRegisteredInArray("_uses", jsclassname) && ScriptSiteConfiguration.TryGetValue(jsclassname, out var configClass)) {
                var config = ServiceLocator.Locator.Resolve<IScriptSiteConfiguration>(configClass);
                config.Configure(this);
            }
            InternalRegisterArray("_uses", jsclassname, "V1.UsesAll(#);", true, true);
        }

        /// <summary>
        /// The code is written exactly as given inside the shared inline block.
        /// </summary>
        public void RegisterScript(string code) {
            IScriptlet scriptlet = new SimpleScriptCode(code);
            _scriptlets.Add(scriptlet);
        }

        /// <summary>
        /// Only the first '#' in code receives the value; see SingleValueScriptCode.
        /// </summary>
        public void RegisterScript(string code, object value) {
            IScriptlet scriptlet = new SingleValueScriptCode(code, value);
            _scriptlets.Add(scriptlet);
        }

        /// <summary>
        /// Each '#' in code takes the next value in order, as in FormatScript.
        /// </summary>
        public void RegisterScript(string code, params object[] values) {
            IScriptlet scriptlet = new MultiValueScriptCode(code, values);
            _scriptlets.Add(scriptlet);
        }

        /// <summary>
        /// Wraps the code in a function called with the current this, so its local declarations
        /// stay out of the shared block's scope.
        /// </summary>
        public void RegisterIsolatedScript(string code) => _scriptlets.Add(new IsolatedSimpleScriptCode(code));

        /// <summary>
        /// A null key always adds a new scriptlet and is not remembered; a known key makes the call
        /// do nothing, even when code or value differ from the first registration.
        /// </summary>
        public void RegisterOneTimeScript(string scriptkey, string code, object value) {
            if(scriptkey == null || !_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new SingleValueScriptCode(code, value);
                _scriptlets.Add(scriptlet);
                if(scriptkey != null) {
                    _map.Add(scriptkey, scriptlet);
                }
            }
        }

        public void RegisterOneTimeScript(string scriptkey, string code, params object[] values) {
            if(scriptkey == null || !_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new MultiValueScriptCode(code, values);
                _scriptlets.Add(scriptlet);
                if(scriptkey != null) {
                    _map.Add(scriptkey, scriptlet);
                }
            }
        }

        /// <summary>
        /// func is invoked only when a scriptlet is actually created, so a repeated key skips
        /// computing the value.
        /// </summary>
        public void RegisterOneTimeScript(string scriptkey, string code, Func<object> func) {
            if(scriptkey == null || !_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new SingleValueScriptCode(code, func.Invoke());
                _scriptlets.Add(scriptlet);
                if(scriptkey != null) {
                    _map.Add(scriptkey, scriptlet);
                }
            }
        }

        /// <summary>
        /// The URL itself is the map key, so each URL is emitted once; because the map is shared, a
        /// script key equal to the URL also blocks it.
        /// </summary>
        public void RegisterFile(string url) {
            if(url == null)
                return;
            if(!_map.ContainsKey(url)) {
                var file = new ScriptFile(url);
                _map.Add(url, file);
                _scriptlets.Add(file);
            }
        }

        /// <summary>
        /// The CSS name is the map key, so each stylesheet is requested once per page.
        /// </summary>
        public void NeedCss(string css) {
            if(!_map.ContainsKey(css)) {
                var renderable = new SingleValueScriptCode("V1Next.Common.Html.Style.NeedCss(#)", css);
                _map.Add(css, renderable);
                _scriptlets.Add(renderable);
            }
        }

        /// <summary>
        /// Appends without the uniqueness check, so duplicate values are kept.
        /// </summary>
        public void RegisterArray(string scriptkey, object value, string code) => RegisterArray(scriptkey, value, code, false);

        public void RegisterArray(string scriptkey, object value, string code, bool unique) => InternalRegisterArray(scriptkey, value, code, unique, false);

        /// <summary>
        /// Expects an existing key to belong to an array scriptlet whose value is an IList; returns
        /// false when that array was never created.
        /// </summary>
        private bool InternalHasValueRegisteredInArray(string scriptkey, object value) {
            if (_map.TryGetValue(scriptkey, out var scriptlet)) {
                var list = (IList)((SingleValueScriptCode)scriptlet).Value;
                return list.Contains(value);
            }
            return false;
        }

        /// <summary>
        /// The first call for a key creates an empty ArrayList inside a SingleValueScriptCode and
        /// fixes its code and position; later calls only append, and their code is ignored. With
        /// top set the scriptlet is inserted at index 0. Example: RegisterArray("k", 1, "f(#);")
        /// then RegisterArray("k", 2, "g(#);") renders once, through f(#);, with a list holding 1
        /// and 2.
        /// </summary>
        private void InternalRegisterArray(string scriptkey, object value, string code, bool unique, bool top) {
            if(!_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new SingleValueScriptCode(code, new ArrayList());
                _map.Add(scriptkey, scriptlet);
                if(top) {
                    _scriptlets.Insert(0, scriptlet);
                } else {
                    _scriptlets.Add(scriptlet);
                }
            }
            var list = (IList)((SingleValueScriptCode)scriptlet).Value;
            // With unique set, a value already in the list (by Equals) is not added again.
            if(!unique || !list.Contains(value))
                list.Add(value);
        }

        /// <summary>
        /// Creates the dictionary on first use, like InternalRegisterArray; Dictionary.Add throws
        /// ArgumentException when the same key is registered twice under one scriptkey.
        /// </summary>
        public void RegisterDictionary(string scriptkey, string key, object value, string code) {
            if(!_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new SingleValueScriptCode(code, new Dictionary<string, object>());
                _map.Add(scriptkey, scriptlet);
                _scriptlets.Add(scriptlet);
            }
            var d = (Dictionary<string, object>)((SingleValueScriptCode)scriptlet).Value;
            d.Add(key, value);
        }

        /// <summary>
        /// Each key maps to an ArrayList that collects every value registered under it, duplicates
        /// included.
        /// </summary>
        public void RegisterCatalog(string scriptkey, string key, object value, string code) {
            if(!_map.TryGetValue(scriptkey, out var scriptlet)) {
                scriptlet = new SingleValueScriptCode(code, new Dictionary<string, ArrayList>());
                _map.Add(scriptkey, scriptlet);
                _scriptlets.Add(scriptlet);
            }
            var c = (Dictionary<string, ArrayList>)((SingleValueScriptCode)scriptlet).Value;
            if(!c.TryGetValue(key, out var list))
                c.Add(key, list = new ArrayList());
            list.Add(value);
        }

        /// <summary>
        /// The finally closes any block still open, so the output stays balanced even when a
        /// scriptlet throws.
        /// </summary>
        public void Render(HtmlTextWriter writer) {
            try {
                foreach(var scriptlet in _scriptlets) {
                    RenderScriptlet(MakeSafeScriptlet(scriptlet), writer);
                }
            } finally {
                WriteScriptEnd(writer);
            }
        }

        /// <summary>
        /// Render order; every registered scriptlet appears here once.
        /// </summary>
        private readonly IList<IScriptlet> _scriptlets = new List<IScriptlet>();
        /// <summary>
        /// Shared key index that deduplicates across all keyed register methods.
        /// </summary>
        private readonly IDictionary<string, IScriptlet> _map = new Dictionary<string, IScriptlet>();

        /// <summary>
        /// Matches "&lt;/script" at a word boundary in any case, which would end an inline block
        /// early when the browser parses the HTML.
        /// </summary>
        private static readonly Regex UnsafeScript = new Regex(@"\<\/script\b", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Formats the scriptlet to text first. Text containing a closing script tag is stored
        /// through CachedHandler and replaced by a ScriptFile for the returned URL; other text
        /// becomes a SimpleScriptCode holding the already formatted result. Scriptlets that write
        /// their own tag pass through unchanged.
        /// </summary>
        private IScriptlet MakeSafeScriptlet(IScriptlet scriptlet) {
            if(scriptlet.RendersOwnScriptTag) {
                return scriptlet;
            }
            string script = GetScript(scriptlet);
            if(UnsafeScript.IsMatch(script)) {
                return new ScriptFile(CachedHandler.Cache("text/javascript", System.Text.Encoding.UTF8.GetBytes(script)));
            }
            return new SimpleScriptCode(script);
        }

        /// <summary>
        /// Renders into a string buffer through V1HtmlTextWriter, so the text can be scanned before
        /// it reaches the page.
        /// </summary>
        private string GetScript(IScriptlet scriptlet) {
            using(StringWriter stringWriter = new StringWriter()) {
                scriptlet.Render(new V1HtmlTextWriter(stringWriter));
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// True while a block opened by WriteScriptBegin is unclosed; this lets consecutive inline
        /// scriptlets share one block.
        /// </summary>
        private bool _inscripttags;

        /// <summary>
        /// Inline scriptlets open a block only when none is open, while a scriptlet with its own
        /// tag first closes the open one, since script elements cannot nest.
        /// </summary>
        private void RenderScriptlet(IScriptlet scriptlet, HtmlTextWriter writer) {
            if(!scriptlet.RendersOwnScriptTag) {
                WriteScriptBegin(writer);
            } else {
                // scriptlet is probably a <script src="..."> tag
                // which is followed by new script block's beginning
                WriteScriptEnd(writer);
            }
            scriptlet.Render(writer);
            // Puts each scriptlet's output on its own line.
            writer.WriteLine(string.Empty);
        }

        private void WriteScriptBegin(HtmlTextWriter writer) {
            if(!_inscripttags) {
                writer.WriteLine(BeginTag);
                _inscripttags = true;
            }
        }

        private void WriteScriptEnd(HtmlTextWriter writer) {
            if(_inscripttags) {
                writer.WriteLine(EndTag);
                _inscripttags = false;
            }
        }

        /// <summary>
        /// Wraps the formatted code in its own script tags for use outside a ScriptSite.
        /// </summary>
        public static string FormatScriptWithTag(string code, params object[] values) {
            using(TextWriter writer = new StringWriter()) {
                writer.Write(BeginTag);
                FormatScript(writer, code, values);
                writer.Write(EndTag);
                return writer.ToString();
            }
        }

        public static string FormatScript(string code, params object[] values) {
            using(TextWriter writer = new StringWriter()) {
                FormatScript(writer, code, values);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Splits on '#'. The text before the first '#' is written as is; each later fragment is
        /// preceded by the next value as a JavaScript expression, or by a literal '#' once the
        /// values run out. Example: "f(#, #)" with the single value 5 gives fragments "f(", ", ",
        /// ")" and writes f(, the value 5, ", ", a literal '#', then ")". Code without '#' is
        /// written unchanged.
        /// </summary>
        public static void FormatScript(TextWriter writer, string code, params object[] values) {
            string[] fragments = code.Split(new char[] { '#' });
            if(fragments.Length >= 0) {
                writer.Write(fragments[0]);
            }
            for(int i = 1; i < fragments.Length; i++) {
                if(i <= values.Length) {
                    new JavascriptExpressionWriter(writer).Write(values[i - 1]);
                } else {
                    writer.Write('#');
                }
                writer.Write(fragments[i]);
            }
        }

        /// <summary>
        /// Tells the renderer whether the scriptlet brings its own script element and so must sit
        /// outside the inline block.
        /// </summary>
        private interface IScriptlet : IRenderable {
            bool RendersOwnScriptTag { get; }
        }

        private class SimpleScriptCode : IScriptlet {
            public SimpleScriptCode(string code) => _code = code;

            public virtual void Render(HtmlTextWriter writer) => writer.Write(_code);

            public bool RendersOwnScriptTag => false;

            private readonly string _code;
        }

        /// <summary>
        /// The leading semicolon ends any unterminated statement before it, so the parenthesized
        /// function is not parsed as a call on that statement.
        /// </summary>
        private class IsolatedSimpleScriptCode : SimpleScriptCode {
            public IsolatedSimpleScriptCode(string code) : base(code) { }

            public override void Render(HtmlTextWriter writer) {
                writer.Write(";(function() { ");
                base.Render(writer);
                writer.Write("}).call(this);");
            }
        }

        /// <summary>
        /// The value is read at render time, so a collection held here still shows items added
        /// after registration; Value lets the register methods fill it.
        /// </summary>
        private class SingleValueScriptCode : IScriptlet {
            public SingleValueScriptCode(string code, object value) {
                _code = code;
                _value = value;
            }

            /// <summary>
            /// Only the first '#' gets the value and later ones are written back literally: "a(#,
            /// #)" renders a(, the value, then ", #)".
            /// </summary>
            public virtual void Render(HtmlTextWriter writer) {
                var fragments = _code.Split(new char[] { '#' });
                if(fragments.Length >= 0) {
                    writer.Write(fragments[0]);
                }
                for(int i = 1; i < fragments.Length; i++) {
                    if(i == 1) {
                        new JavascriptExpressionWriter(writer).Write(_value);
                    }
                    else {
                        writer.Write('#');
                    }
                    writer.Write(fragments[i]);
                }
            }

            public bool RendersOwnScriptTag => false;

            public object Value => _value;

            private readonly string _code;
            private readonly object _value;
        }

        private class MultiValueScriptCode : IScriptlet {
            public MultiValueScriptCode(string code, object[] values) {
                _code = code;
                _values = values;
            }

            public virtual void Render(HtmlTextWriter writer) => FormatScript(writer, _code, _values);

            public bool RendersOwnScriptTag => false;

            private readonly string _code;
            private readonly object[] _values;
        }

        /// <summary>
        /// Emits an external script element with the URL attribute-encoded; since it writes its own
        /// tag, the renderer closes any open inline block first.
        /// </summary>
        private class ScriptFile : IScriptlet {
            public ScriptFile(string url) => _url = url;

            public void Render(HtmlTextWriter writer) {
                writer.Write("<script type=\"text/javascript\" src=\"");
                HttpUtility.HtmlAttributeEncode(_url, writer);
                writer.Write("\"></script>");
            }

            public bool RendersOwnScriptTag => true;

            private readonly string _url;
        }
    }
}
