/*
 * Builds the page head. Callers register meta, link and script tags, which are formatted into
 * complete HTML strings when registered and kept in three lists in registration order. Render then
 * writes a head element containing the title, meta tags, links, scripts and finally any child
 * controls, in that order. A registration that produces an identical string is stored only once,
 * except inline scripts, which are always appended.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web
{
    public class HeadControl : Control
    {
        private readonly IList<string> _meta = new List<string>();
        private readonly IList<string> _links = new List<string>();
        private readonly IList<string> _scripts = new List<string>();
	    private string _title;

        private string DefaultTitle
        {
            // Resolved through localization on each read, for as long as no title is set.
            get { return Global.Loc.Resolve("PageTitle'Default"); }
        }

        public string Title
        {
            // Setting null brings back the localized default.
            get { return _title ?? DefaultTitle; }
            set { _title = value; }
        }

        public void AddStyleSheet(string cssfile)
        {
            AddStyleSheet(cssfile, null);
        }

        public void AddStyleSheet(string cssfile, string media)
        {
            // Example: AddStyleSheet("a.css") stores <link rel="stylesheet" href="a.css"
            // type="text/css">; the null title and media are omitted.
            this.RegisterLink("stylesheet", cssfile, "text/css", null, media);
        }

        public void RegisterScriptFiles(IEnumerable<string> urls)
        {
            urls.ForEach(RegisterScriptFile);
        }

        public void RegisterScriptFile(string url)
        {
            // Deduplication compares the whole encoded tag, so a URL registered twice is written
            // once.
            string script = "<script type=\"text/javascript\" src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"></script>";
            if (!_scripts.Contains(script))
            {
                _scripts.Add(script);
            }
        }

        public void RegisterUnsafeScript(string script)
        {
            // The script body is inserted without encoding and without a duplicate check.
            _scripts.Add("<script type=\"text/javascript\">" + script + "</script>");
        }

        public void RegisterMeta(string name, string equiv, string content)
        {
            string meta = "<meta";
            if (name != null)
            {
                meta += " name=\"" + HttpUtility.HtmlAttributeEncode(name) + "\"";
            }
            if (equiv != null)
            {
                meta += " http-equiv=\"" + HttpUtility.HtmlAttributeEncode(equiv) + "\"";
            }
            // Content is always written, while name and http-equiv appear only when non-null, in
            // that order.
            meta += " content=\"" + HttpUtility.HtmlAttributeEncode(content) + "\"";
            meta += ">";
            if (!_meta.Contains(meta))
            {
                _meta.Add(meta);
            }
        }

        public void RegisterLink(string rel, string href, string type, string title, string media)
        {
            string link = "";
            link += "<link";
            if (rel != null) link += " rel=\"" + HttpUtility.HtmlAttributeEncode(rel) + "\"";
            if (href != null) link += " href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"";
            if (type != null) link += " type=\"" + HttpUtility.HtmlAttributeEncode(type) + "\"";
            if (title != null) link += " title=\"" + HttpUtility.HtmlAttributeEncode(title) + "\"";
            if (media != null) link += " media=\"" + HttpUtility.HtmlAttributeEncode(media) + "\"";
            link += ">";

            // Links with the same attributes collapse to one entry; if any attribute differs, both
            // are kept.
            if (!_links.Contains(link))
	        {
			    _links.Add(link);
	        }
        }

    	protected override void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Head);
            RenderBase(writer);
            RenderTitle(writer);
            RenderMeta(writer);
            RenderLinks(writer);
            RenderScripts(writer);
            // Child controls come after all registered tags, just before the closing head tag.
            RenderChildren(writer);
            writer.RenderEndTag();
        }

        private void RenderBase(HtmlTextWriter writer)
        {
        }

        private void RenderTitle(HtmlTextWriter writer)
        {
            if (Title != null)
            {
                writer.WriteFullBeginTag("title");
                // The title text is written without encoding.
                writer.Write(Title);
                writer.WriteEndTag("title");
                writer.WriteLine();
            }
        }

        private void RenderMeta(HtmlTextWriter writer)
        {
            foreach (string meta in _meta)
            {
                writer.WriteLine(meta);
            }
        }

        private void RenderLinks(HtmlTextWriter writer)
        {
            foreach (string link in _links)
            {
                writer.WriteLine(link);
            }
        }

        private void RenderScripts(HtmlTextWriter writer)
        {
            foreach (string script in _scripts)
            {
                writer.WriteLine(script);
            }
        }
    }
}
