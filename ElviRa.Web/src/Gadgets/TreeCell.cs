/*
 * Pairs a grid cell with the link that expands it; both are readable and settable only within the
 * assembly.
 */
using System.Web;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    public class TreeCell {
        public TreeCell(GridCell cell, V1Link expanderlink) {
            Cell = cell;
            ExpanderLink = expanderlink;
        }

        internal V1Link ExpanderLink { get; set; }
        internal GridCell Cell { get; set; }
    }
}
