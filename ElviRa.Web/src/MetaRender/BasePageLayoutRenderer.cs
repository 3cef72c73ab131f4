/*
 * Builds a page layout as a Web Forms control: content widgets and renderers are collected into
 * the shared Content container, and a body supplied by the subclass does all of the output. OnInit
 * forces CreateChildControls, which asks the subclass for that body. Render then hands the writer
 * to the body alone, so child controls are not rendered directly. The controller must be assigned
 * before PageTitle is read.
 */
using System;
using System.Web.UI;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
	public abstract class BasePageLayoutRenderer<ControllerType> : Control, IPageLayoutRenderer, IRenderer, IReverseProcessingRenderer where ControllerType : IPageLayoutController {
		protected ControllerType _layoutController;
		/// <summary>
		/// The container is handed to the layout body, so whatever is added here is what the layout
		/// shows as page content.
		/// </summary>
		protected readonly ICompositeRenderable Content = new V1Container();
		private IRenderable _layoutBody;

        protected abstract IRenderable CreateLayoutBody();

		public Control TopLevelElement {
            get { return this; }
		}

		public string PageTitle {
			get { return _layoutController.PageTitle; }
		}

		public bool WillRenderContent {
			get { return true; }
		}

        public virtual IMetaController Controller { set { _layoutController = (ControllerType) value; } }

	    public void AddContentWidget(string profilePath) {
			// A null widget is skipped. The widget also joins Controls so it takes part in the
			// control lifecycle.
			var widget = CreateWidget(profilePath);
			if (widget != null) {
				Controls.Add(widget);
				Content.AddControl(widget);
			}
		}

		public void AddContentEntity(IRenderer renderer) {
			Content.AddControl(renderer);
		}

		private static Widget CreateWidget(string profilePath) {
			IProfile profileValue = Global.CurrentUserProfile[profilePath];
			return Widget.CreateWidget(profileValue);
		}

		protected override void OnInit(EventArgs e) {
			base.OnInit(e);
			// Forces the layout body to be created during init rather than just before rendering.
			EnsureChildControls();
		}

		protected override void CreateChildControls() {
			_layoutBody = CreateLayoutBody();
			base.CreateChildControls();
		}

		protected override void Render(HtmlTextWriter writer) {
			_layoutBody.Render(writer);
		}
	}
}
