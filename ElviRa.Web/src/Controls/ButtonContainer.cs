namespace ElviRa.Web.Controls {
	using System.Web.UI;

	using ElviRa.Profile;

    /// <summary>
	/// Provides a container that holds at list a of buttons widgets as specified in the
	/// Contains property.
	///
	/// This widget takes the following properties:
	///
	/// Contains:			A comma separated list of widgets that will be the contents in the
	///						"cells".
	/// RefreshOpener:		Indicates whether or not to refresh the window opener when this
	///						window is closed.
	/// </summary>
	public class ButtonContainer : ContainerWidget {
		/// <summary>
		/// Filled by CreateContainer; while Container is null (a rule failed), InternalRender
		/// renders the base container with the rule's message.
		/// </summary>
		private V1Div Container;
		protected override void CreateContainer() {
			Container = new V1Div();
			// Unlike the base class, entries are not trimmed or checked for empty, so a trailing
			// comma passes an empty name to CreateWidget.
			string[] WidgetComponents = WidgetList.Split(',');
			
			foreach (string ComponentWidget in WidgetComponents) {
				Widget ComponentControl = Widget.CreateWidget(ComponentWidget, Config.Parent, this, ContextAsset);
				Controls.Add(ComponentControl);
				// Invisible children stay in Controls, so they still take part in the page
				// lifecycle, but they are never rendered.
				if (ComponentControl.Visible)
					Container.AddControl(ComponentControl);
			}

		    // The close button always comes last, after all configured children.
		    Container.AddControl(new Forms.FlexibleButton(Global.Loc.Resolve("Link'CloseWindow"), ButtonClass.ButtonType.confirm) {
		        OnClick = RefreshOpener ? "V1.Widgets.CloseWindowRefreshOpener()" : "window.close()"
		    });
		}
		protected override void InternalRender(HtmlTextWriter writer)
		{
			if (Container == null) { base.InternalRender(writer); return; }
			Container.Render(writer);
			if (RefreshOpener) ScriptSite.RegisterScript("V1.Widgets.RefreshMyOpenerOnClose()");
		}
	}
}
