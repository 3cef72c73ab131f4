/*
 * Creates the child widgets named in the comma-separated WidgetList. Each one goes into Controls,
 * but only the visible ones go into a "detailheader" div, which is drawn when Validated; otherwise
 * base rendering is used. Empty entries, such as one after a trailing comma, are skipped.
 */
using System;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
	public class DetailHeaderWidget : ContainerWidget
	{
		private V1Div MainTable;
		
		protected override void CreateContainer()
		{
			MainTable = new V1Div("detailheader");
			foreach (var widget in WidgetList.Split(','))
			{
				if (!String.IsNullOrEmpty(widget))
				{					
						var widgetControl = Widget.CreateWidget(widget, Config.Parent, this, ContextAsset);
						Controls.Add(widgetControl);
						if (widgetControl.Visible)
							MainTable.AddControl(widgetControl);
				}
			}
		}
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			if (Validated)
			{
				writer.WriteLine(string.Empty);
				if (MainTable != null)
					MainTable.Render(writer);
			}
			else
				base.RenderChildren(writer);
		}
	}
}
