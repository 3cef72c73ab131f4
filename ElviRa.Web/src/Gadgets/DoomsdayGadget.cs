/*
 * Gadget that fails on purpose. If the settings hold error text, that text is shown through the
 * exception renderer; otherwise building the top element throws.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(DoomsdaySettings))]
    public class DoomsdayGadget : Gadget {
        protected new IDoomsdaySettings Settings {
            get { return (IDoomsdaySettings)base.Settings; }
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                SetParameters();

                if(!string.IsNullOrEmpty(Settings.ErrorText)) {
                    var container = new V1Div();
                    container.AddControl(GetExceptionRenderer(new ApplicationException(Settings.ErrorText)));
                    return container;
                }

                // The exception escapes the property, so it reaches whatever code renders the
                // gadget.
                throw new ApplicationException("DoomsDay Simulated Exception");
            }
        }
    }
}
