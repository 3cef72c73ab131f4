/*
 * Entity for a gadget portal that holds a title, a string Selection, and two two-way links:
 * Gadgets to Gadget and Layouts to GadgetPortalLayout. Each link is a nested EntityVector
 * subclass. Its Connect and Disconnect call the other entity's explicit add or remove method, and
 * the other entity's vector calls back into the explicit IGadgetPortal methods here, so both ends
 * list each other.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(GadgetPortal))]
    sealed class GadgetPortalImpl : EntityImpl<GadgetPortal>, GadgetPortal, IGadgetPortal {
        sealed class GadgetsVector : EntityVector<GadgetPortal, Gadget> {
            public GadgetsVector(GadgetPortal thisEntity, IEntityRepository repository) : base(thisEntity, repository){}
        
			/// <summary>
			/// Mirrors a newly connected gadget by adding this portal to that gadget's Portals
			/// vector through IGadget.
			/// </summary>
			protected override void Connect(Gadget value) {
				((IGadget)value).AddToPortals(_thisEntity);
			}
			protected override void Disconnect(Gadget value) {
				((IGadget)value).RemoveFromPortals(_thisEntity);
			}
        }
        readonly GadgetsVector _Gadgets;
        ElviRa.EntityStorage.Impl.ValueVector<string> _Selection;
        sealed class LayoutsVector : EntityVector<GadgetPortal, GadgetPortalLayout> {
            public LayoutsVector(GadgetPortal thisEntity, IEntityRepository repository) : base(thisEntity, repository){}
        
			/// <summary>
			/// Same pattern for layouts: the layout's Portals vector receives this portal on
			/// Connect and loses it on Disconnect.
			/// </summary>
			protected override void Connect(GadgetPortalLayout value) {
				((IGadgetPortalLayout)value).AddToPortals(_thisEntity);
			}
			protected override void Disconnect(GadgetPortalLayout value) {
				((IGadgetPortalLayout)value).RemoveFromPortals(_thisEntity);
			}
        }
        readonly LayoutsVector _Layouts;
        /// <summary>
        /// All three vectors are created here with the shared repository, and the two entity
        /// vectors are also given this entity as owner. Selection is a plain ValueVector with no
        /// counterpart to update.
        /// </summary>
        public GadgetPortalImpl(string id, IEntityRepository repository) : base(id, repository) {
            _Gadgets = new GadgetsVector(this, repository);
            _Selection = new ValueVector<string>(repository);
            _Layouts = new LayoutsVector(this, repository);
        }
        public Vector<Gadget> Gadgets {
            get {
                return _Gadgets;
            }
        }
        void IGadgetPortal.AddToGadgets(Gadget value) {
            _Gadgets.Add(value);
        }

        void IGadgetPortal.RemoveFromGadgets(Gadget value) {
            _Gadgets.Remove(value);
        }

        public Vector<string> Selection {
            get {
                return _Selection;
            }
        }
        public Vector<GadgetPortalLayout> Layouts {
            get {
                return _Layouts;
            }
        }
        /// <summary>
        /// GadgetPortalLayoutImpl's PortalsVector.Connect calls this, and it adds the layout on
        /// this side through _Layouts.Add.
        /// </summary>
        void IGadgetPortal.AddToLayouts(GadgetPortalLayout value) {
            _Layouts.Add(value);
        }

        void IGadgetPortal.RemoveFromLayouts(GadgetPortalLayout value) {
            _Layouts.Remove(value);
        }

        string _Title;
        public string Title {
            get {
                return _Title;
            }
            set {
                if (value == _Title) {
                    return;
                }
                _Title = value;
                AnnounceChanged();
            }
        }
    }
}
