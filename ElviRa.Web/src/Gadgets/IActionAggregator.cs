/*
 * Collects FluffyAction entries, returning an int from each add, reports their Count, and names
 * one for quick-action display.
 */
using System.Web.UI;
using ElviRa.Web.Services;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public interface IActionAggregator {
        int AddAction(FluffyAction action);
        int Count { get; }
        void SetQuickActionDisplay(string name);
    }
}
