/*
 * Base for the grid and form renderers. It writes one HTML element, whose tag a subclass chooses,
 * with class, id and attributes, then renders an ordered child list that may mix raw strings,
 * ASP.NET controls and IRenderable objects. Render runs a fixed sequence of virtual hooks
 * (attributes, begin tag, contents, end tag), so a subclass changes one step by overriding one
 * hook. A failing child is replaced by an exception gadget's output and the remaining children
 * still render. Null children are ignored when added.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using ElviRa.Web.Gadgets;
using ElviRa.Web.MetaRender;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controls
{
    public abstract class V1ControlRenderer : ICompositeRenderable, IRenderable, IClassable, IEnumerable
    {
        protected abstract HtmlTextWriterTag Tag { get; }
        private readonly ArrayList _controls = new ArrayList();
        private string _id;
        /// <summary>
        /// This is a StringDictionary, so keys come back lowercased when enumerated and a second
        /// Add with the same key throws.
        /// </summary>
        private StringDictionary _attributes = new StringDictionary();

        protected V1ControlRenderer() {}
		protected V1ControlRenderer(string cssClass) { Class = cssClass; }

        public StringDictionary Attributes {
            get { return _attributes; }
            set { _attributes = value; }
        }

        public string Class { get; set; }

        /// <summary>
        /// Reading ID when none is set generates and stores a unique one. After that, or after any
        /// non-empty assignment, setting it again throws, so IDs must be assigned before anything
        /// reads them. Assigning null or empty is allowed and leaves the ID to be generated later.
        /// </summary>
        public string ID {
            get {
                if (string.IsNullOrEmpty(_id))
                {
	                _id = Gadget.UniqueID();
                }
                return _id;
            }
            set {
                if (!string.IsNullOrEmpty(_id)) throw new InvalidOperationException(
                    string.Format("Attempt to re-assign ID from \"{0}\" to \"{1}\"", _id, value));
                _id = value;
            }
        }

        public IEnumerable Controls
        {
            get { return _controls; }
        }

        public bool HasControls
        {
            get { return _controls.Count != 0; }
        }

        /// <summary>
        /// True if any child is visible: ASP.NET controls by Visible, nested renderers recursively,
        /// and any other object, such as a string, counts as visible.
        /// </summary>
        public bool HasVisibleControl
        {
            get
            {
                foreach (object o in _controls)
                {
                    bool isVisible = (o is Control) ? ((Control)o).Visible :
                                     (o is V1ControlRenderer) ? ((V1ControlRenderer)o).HasVisibleControl :
                                     true;
                    if (isVisible) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Counts children that are the literal "&amp;nbsp;" or IRenderers reporting no content.
        /// Returns true when at least one child falls outside those two groups, and false for an
        /// empty list.
        /// </summary>
        public bool HasContent
        {
            get
            {
                int NoneOrEmptyCount = 0;
                foreach (object o in _controls)
                {
                    if (o is string && (string)o == "&nbsp;")
                        NoneOrEmptyCount++;

                    if (o is IRenderer && ((!((IRenderer)o).WillRenderContent)))
                        NoneOrEmptyCount++;
                }
                return !(_controls.Count == NoneOrEmptyCount);
            }
        }

        public bool ContainsControl(object control)
        {
            return _controls.Contains(control);
        }

        public void ClearControls() {
            _controls.Clear();
        }

        public void PrependControl(object control) {
            if (control != null) _controls.Insert(0, control);
        }

        /// <summary>
        /// Moves every child into the wrapper and leaves the wrapper as the only child. Children
        /// are prepended last to first, so their order is kept and they come before anything the
        /// wrapper already held. Example: children [a, b] with a wrapper holding [w] end as
        /// [wrapper], and the wrapper then holds [a, b, w]. A null wrapper leaves the children as
        /// they are.
        /// </summary>
        public void WrapChildren(V1ControlRenderer wrapper)
        {
            if (wrapper == null) return;
            for (int index = _controls.Count-1; index >= 0; index--) {
                wrapper.PrependControl(_controls[index]);
            }
            _controls.Insert(0, wrapper);
            _controls.RemoveRange(1, _controls.Count - 1);
        }

        /// <summary>
        /// Calls the single-object overload for each item, so nulls in the array are skipped.
        /// </summary>
        public void AddControl(params object[] controls) {
            Array.ForEach(controls, AddControl);
        }

        /// <summary>
        /// Subclasses override Add to route typed children, as GridRow and GridTable do; AddControl
        /// always appends directly.
        /// </summary>
        public virtual void Add(object control)
        {
            AddControl(control);
        }

        public void AddControl(object control) {
            if (control != null) _controls.Add(control);
        }

        public void AddClass(string cssclass) {
            if(!string.IsNullOrEmpty(cssclass))
                Class = string.IsNullOrEmpty(Class) ? cssclass : Class + " " + cssclass;
        }

        /// <summary>
        /// Values are HTML-encoded. The id is written only when one has been assigned or already
        /// generated by reading ID, so an element whose ID was never used gets no id attribute.
        /// </summary>
        protected virtual void PreRenderBeginTag(HtmlTextWriter writer) {
            if (!string.IsNullOrEmpty(Class)) writer.AddAttribute("class", Class, true);
            if (!string.IsNullOrEmpty(_id)) writer.AddAttribute("id", _id, true);
            foreach (string attributeName in Attributes.Keys)
            {
                writer.AddAttribute(attributeName, Attributes[attributeName], true);
            }
        }

        protected virtual void RenderBeginTag(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(Tag);
        }

        protected virtual void PreRenderContents(HtmlTextWriter writer) {}

        protected virtual void RenderContents(HtmlTextWriter writer)
        {
            RenderChildren(writer);
        }

        /// <summary>
        /// Each child is tried separately so one failing child does not stop the rest; the failure
        /// is rendered in its place.
        /// </summary>
        protected void RenderChildren(HtmlTextWriter writer) {
            foreach (object o in _controls) {
                try {
                    TryRender(writer, o);
                }
                catch (Exception e) {
                    ExceptionGadget.CreateException(e, null).Render(writer);
                }
            }
        }

        /// <summary>
        /// Strings are written verbatim, controls through RenderControl and renderables through
        /// Render. Any other type throws, and RenderChildren turns that into exception output.
        /// </summary>
        private static void TryRender(HtmlTextWriter writer, object o) {
            if (o is string) writer.Write((string)o);
            else if (o is Control) ((Control)o).RenderControl(writer);
            else if (o is IRenderable) ((IRenderable)o).Render(writer);
            else throw new Exception("Unknown type of control object (" + o.GetType().AssemblyQualifiedName + ")");
        }
        protected virtual void PostRenderContents(HtmlTextWriter writer) { }

        protected virtual void RenderEndTag(HtmlTextWriter writer) {
            writer.RenderEndTag();
        }
        protected virtual void PostRenderEndTag(HtmlTextWriter writer) { }

        /// <summary>
        /// HtmlTextWriter applies queued attributes to the next RenderBeginTag, which is why
        /// PreRenderBeginTag must run first.
        /// </summary>
        public virtual void Render(HtmlTextWriter writer) {
            PreRenderBeginTag(writer);
            RenderBeginTag(writer);
            PreRenderContents(writer);
            RenderContents(writer);
            PostRenderContents(writer);
            RenderEndTag(writer);
            PostRenderEndTag(writer);
        }

        /// <summary>
        /// Makes the renderer enumerable over its children; together with the public Add method,
        /// this allows collection-initializer syntax.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return _controls.GetEnumerator();
        }

        public void AddEventHandler(string handler, string handlerCode) { Attributes.Add(handler, handlerCode); }

        /// <summary>
        /// The handler code is formatted with the values through ScriptSite.FormatScript before it
        /// is stored as the attribute.
        /// </summary>
        public void AddEventHandler(string handler, string handlerCode, params object[] values)
        {
            AddEventHandler(handler, ScriptSite.FormatScript(handlerCode, values));
        }
    }
}
