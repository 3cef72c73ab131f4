/*
 * Renders a script element of type text/javascript. It either points at an external file through
 * Src or carries inline code, which Write and WriteLine collect in a lazily created buffer that
 * RenderContents emits.
 */
using System.Diagnostics;
using System.Text;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Script : V1ControlRenderer
    {
        public V1Script()
        {
            Attributes.Add("type", "text/javascript");
        }

        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Script; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Nothing is written when no code was ever appended.
            if (writer != null && _script != null) {
                writer.Write(_script.ToString());
            }
        }

        public string Src
        {
            get { return Attributes["src"]; }
            set { Attributes["src"] = value; }
        }

        public void Write(string js)
        {
            EnsureScriptBuilder();
            _script.Append(js);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this overload are dropped from builds
        /// where DEBUG is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        public void WriteLine() {}

        /// <summary>
        /// Appends a line break, so successive calls stay on lines of their own.
        /// </summary>
        public void WriteLine(string js)
        {
            Write(js);
            // Write runs first because it creates the builder that AppendLine needs.
            _script.AppendLine();
        }

        private void EnsureScriptBuilder()
        {
            if (_script == null) {
                // Starts with a capacity of 1000 characters and grows beyond that as needed.
                _script = new StringBuilder(1000);
            }
        }

        private StringBuilder _script;
    }
}
