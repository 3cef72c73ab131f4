using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
    /// <summary>
    /// Adapts web controls with knowledge about the ElviRa database.
    /// Takes a QueryToken and an AttributeToken to make a display control.
    /// 
    /// Example token: $MetaAdapter?_:UIData_.AdapterWidget
    /// </summary>
    public class MetaAdapterWidget : Widget
    {
        /// <summary>
        /// Entity ID of the UI data read from the MetaToken setting.
        /// </summary>
        private string UiDataID { get { return Config["MetaToken"].Value; } }

        /// <summary>
        /// All rendering takes place during prerendering.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Looks up the entity and builds its renderable on every prerender, then wraps it as a
            // child control.
            IRenderable renderable = GetRenderable(UiDataID);
            Control webcontrol = GetWebControlFromRenderable(renderable);
            Controls.Add(webcontrol);
        }

        internal static WebControl GetWebControlFromRenderable(IRenderable renderable)
        {
            return new V1RenderableWebControl(renderable);
        }

        internal static IRenderable GetRenderable(string uiDataID)
        {
            var uiData = Global.SystemEntitySpace.Get<IEntity>(uiDataID);
            // Throws InvalidCastException if the factory result doesn't implement IRenderable.
            return (IRenderable)UIFactory.Default.ProcessEntity(uiData);
        }
    }
}
