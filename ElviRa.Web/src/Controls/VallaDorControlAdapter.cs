/*
 * Wraps a V1ControlRenderer in a WebControl so it can sit in the ASP.NET control tree. ID reads
 * and writes go to the wrapped control, UniqueID is computed after copying that ID back, and
 * rendering is handed to the wrapped control. HookEvent attaches a client script handler as an
 * attribute.
 */
using System.Web.UI;

using HtmlTextWriter = System.Web.UI.HtmlTextWriter;
using WebControl = System.Web.UI.WebControls.WebControl;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Used internally to VallaDorControls to associate them with a V1Control.
    /// </summary>
    public class VallaDorControlAdapter : WebControl
    {
        private readonly V1ControlRenderer _ctl;

        public V1ControlRenderer V1Control
        {
            get { return _ctl; }
        }

        public override string ID
        {
            get { return _ctl.ID; }

            set
            {
                _ctl.ID = value;
                base.ID = value;
            }
        }

        public override string UniqueID
        {
            get
            {
                // The wrapped control's ID can be set on it directly; syncing base.ID first keeps
                // UniqueID in step with it.
                if (base.ID != _ctl.ID)
                {
                    base.ID = _ctl.ID;
                }

                return base.UniqueID;
            }
        }

        public VallaDorControlAdapter(V1ControlRenderer ctl)
        {
            _ctl = ctl;
        }

        public bool HasVisibleControl
        {
            get { return _ctl.HasVisibleControl; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Adapter attributes are copied only where the wrapped control lacks the key, so the
            // wrapped control's own values win.
            foreach (string key in Attributes.Keys)
            {
                if (!_ctl.Attributes.ContainsKey(key))
                {
                    _ctl.Attributes.Add(key, Attributes[key]);
                }
            }
            _ctl.Render(writer);
        }
    }

    public static class WebControlExtensions
    {
        public static void HookEvent(this WebControl control, string e, string handler)
        {
            control.Attributes.Add(e, handler);
        }
    }
}
