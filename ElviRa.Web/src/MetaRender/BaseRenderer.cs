/*
 * Base for renderers identified by a string id. Render forwards to InternalRender, which writes
 * nothing unless overridden, and ScriptSite is injected from outside and readable only by
 * subclasses.
 */
using System.Web;
using System.Web.UI;
using ElviRa.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaRender
{
	public abstract class BaseRenderer : Web.Controls.IRenderable, IRenderer, INeedScriptSite {
		private readonly string _id;
		protected string ID { get { return _id; }}

		protected BaseRenderer(string id) {
			_id = id;
		}

		public virtual void Render(HtmlTextWriter writer) {
			InternalRender(writer);
		}

		protected virtual void InternalRender(HtmlTextWriter writer) {}

		public virtual bool WillRenderContent {
			get { return true; }
		}

        public IScriptSite ScriptSite { protected get; set; }
	}
}
