/*
 * Menu controller contract giving the menu's actions, label, button style and the names listed in
 * Uses.
 */
using System.Collections.Generic;
using static ElviRa.Web.Controls.ButtonClass;
using ElviRa.Web.Gadgets;
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender {
    public interface IActionMenuController: IMetaController {
        IEnumerable<string> Uses { get; }
        ICollection<FluffyAction> Actions { get; }
        string Label { get; }
        /// <summary>
        /// ButtonType is found through the using static import of ButtonClass.
        /// </summary>
        ButtonType ButtonType { get; }
    }
}
