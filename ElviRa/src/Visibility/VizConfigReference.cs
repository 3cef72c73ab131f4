/*
 * Holds the visibility configuration as a snapshot built by VizConfigLoader.LoadData, and
 * invalidates it whenever a scope changes its scheme.
 */
using ElviRa.Eventing;
using ElviRa.Threadsafe;

namespace ElviRa.Visibility {
    public class VizConfigReference : Snapshot<IVizConfigChecker> {
        public VizConfigReference(VizConfigLoader loader, IDomainEvents domainEvents)
            : base(loader.LoadData) {
            domainEvents.ScopeChangedScheme += Invalidate;
        }

        private void Invalidate(object sender, ScopeEventArgs e) {
            Invalidate();
        }
    }
}
