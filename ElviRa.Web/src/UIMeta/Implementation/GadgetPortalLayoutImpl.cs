/*
 * Entity for a portal layout that holds CustomizeGadgetPath and a Portals link mirroring
 * GadgetPortal.Layouts. Changes on either side are carried across through the explicit
 * IGadgetPortal and IGadgetPortalLayout methods.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(GadgetPortalLayout))]
    sealed class GadgetPortalLayoutImpl : EntityImpl<GadgetPortalLayout>, GadgetPortalLayout, IGadgetPortalLayout {
        sealed class PortalsVector : EntityVector<GadgetPortalLayout, GadgetPortal> {
            public PortalsVector(GadgetPortalLayout thisEntity, IEntityRepository repository) : base(thisEntity, repository){}
        
			/// <summary>
			/// Connecting a portal here adds this layout to that portal's Layouts vector, and
			/// Disconnect undoes it with RemoveFromLayouts.
			/// </summary>
			protected override void Connect(GadgetPortal value) {
				((IGadgetPortal)value).AddToLayouts(_thisEntity);
			}
			protected override void Disconnect(GadgetPortal value) {
				((IGadgetPortal)value).RemoveFromLayouts(_thisEntity);
			}
        }
        readonly PortalsVector _Portals;
        public GadgetPortalLayoutImpl(string id, IEntityRepository repository) : base(id, repository) {
            _Portals = new PortalsVector(this, repository);
        }
        string _CustomizeGadgetPath;
        public string CustomizeGadgetPath {
            get {
                return _CustomizeGadgetPath;
            }
            set {
                // An unchanged path returns before AnnounceChanged, so reassigning the same string
                // raises no change.
                if (value == _CustomizeGadgetPath) {
                    return;
                }
                _CustomizeGadgetPath = value;
                AnnounceChanged();
            }
        }
        public Vector<GadgetPortal> Portals {
            get {
                return _Portals;
            }
        }
        /// <summary>
        /// GadgetPortalImpl's LayoutsVector calls these to record or drop the portal on this side.
        /// </summary>
        void IGadgetPortalLayout.AddToPortals(GadgetPortal value) {
            _Portals.Add(value);
        }

        void IGadgetPortalLayout.RemoveFromPortals(GadgetPortal value) {
            _Portals.Remove(value);
        }
    }
}
