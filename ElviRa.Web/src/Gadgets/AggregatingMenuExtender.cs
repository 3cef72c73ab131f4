/*
 * Composite menu extender. Each menu-building call is forwarded to every registered extender in
 * the order they were added, and their attribute needs are merged into one selection. It
 * implements IEnumerable and has an Add method, so callers can fill it with collection-initializer
 * syntax.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets {
    public class AggregatingMenuExtender : IMenuExtender, IEnumerable<IMenuExtender> {
        private readonly ICollection<IMenuExtender> _extenders = new List<IMenuExtender>();

        public void PrependMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {
            foreach (var extender in _extenders)
                extender.PrependMenu(actionAggregator, asset, scriptSite);
        }

        public void ExtendMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {
            foreach (var extender in _extenders)
                extender.ExtendMenu(actionAggregator, asset, scriptSite);
        }

        public AttributeSelection NeededAttributes(IAssetType assetType) {
            // Starting from Empty means an aggregator with no extenders asks for no attributes.
            // Each extender's selection is then merged in turn.
            var result = AttributeSelection.Empty;
            foreach (var extender in _extenders)
                result = AttributeSelection.Merge(result, extender.NeededAttributes(assetType));
            return result;
        }

        /// <summary>
        /// Null extenders are dropped here, so the loops above never need a null check.
        /// </summary>
        public void Add(IMenuExtender extender) {
            if(extender != null)
                _extenders.Add(extender);
        }

        IEnumerator<IMenuExtender> IEnumerable<IMenuExtender>.GetEnumerator() {
            return _extenders.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return _extenders.GetEnumerator();
        }
    }
}
