/*
 * Defines two entity classes: TypedGadgetImpl, which stores a gadget type name and a parameter
 * dictionary, and GadgetImpl, which stores a title, a path, an Active predicate, a render mode and
 * a Portals link to GadgetPortal. Every setter follows one pattern: it returns early when the new
 * value equals the current one, and otherwise stores the value and calls AnnounceChanged. The
 * Portals link is kept on both sides. PortalsVector's Connect and Disconnect call the portal's
 * IGadgetPortal methods, and GadgetPortalImpl's vector reaches back through the explicit IGadget
 * methods here.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using System;
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(TypedGadget))]
    sealed class TypedGadgetImpl : EntityImpl<TypedGadget>, TypedGadget {
        public TypedGadgetImpl(string id, IEntityRepository repository) : base(id, repository) {}
        string _GadgetType;
        public string GadgetType {
            get {
                return _GadgetType;
            }
            set {
                // An equal value returns before AnnounceChanged, so only a real change is
                // announced. For strings, == compares the text, so setting "x" twice announces
                // once.
                if (value == _GadgetType) {
                    return;
                }
                _GadgetType = value;
                AnnounceChanged();
            }
        }
        System.Collections.IDictionary _Parameters;
        public System.Collections.IDictionary Parameters {
            get {
                return _Parameters;
            }
            set {
                // IDictionary is an interface, so == compares references here. Filling or editing
                // the same dictionary in place never reaches AnnounceChanged; only assigning a
                // different instance does.
                if (value == _Parameters) {
                    return;
                }
                _Parameters = value;
                AnnounceChanged();
            }
        }
    }
    [ImplementsEntityAttribute(typeof(Gadget))]
    sealed class GadgetImpl : EntityImpl<Gadget>, Gadget, IGadget {
        sealed class PortalsVector : EntityVector<Gadget, GadgetPortal> {
            public PortalsVector(Gadget thisEntity, IEntityRepository repository) : base(thisEntity, repository){}
        
			/// <summary>
			/// An addition on this side is mirrored by asking that portal to add this gadget to its
			/// own Gadgets vector. Disconnect reverses it through RemoveFromGadgets.
			/// </summary>
			protected override void Connect(GadgetPortal value) {
				((IGadgetPortal)value).AddToGadgets(_thisEntity);
			}
			protected override void Disconnect(GadgetPortal value) {
				((IGadgetPortal)value).RemoveFromGadgets(_thisEntity);
			}
        }
        /// <summary>
        /// PortalsVector needs this entity as its owner for the back-links, so it is built here
        /// with the shared repository and kept readonly.
        /// </summary>
        public GadgetImpl(string id, IEntityRepository repository) : base(id, repository) {
            _Portals = new PortalsVector(this, repository);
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
        string _Path;
        public string Path {
            get {
                return _Path;
            }
            set {
                if (value == _Path) {
                    return;
                }
                _Path = value;
                AnnounceChanged();
            }
        }
        readonly PortalsVector _Portals;
        public Vector<GadgetPortal> Portals {
            get {
                return _Portals;
            }
        }
        /// <summary>
        /// These explicit IGadget members are what GadgetPortalImpl's GadgetsVector calls to update
        /// this side. They are hidden from callers that hold only a Gadget.
        /// </summary>
        void IGadget.AddToPortals(GadgetPortal value) {
            _Portals.Add(value);
        }

        void IGadget.RemoveFromPortals(GadgetPortal value) {
            _Portals.Remove(value);
        }

        Predicate _Active;
        public Predicate Active {
            get {
                return _Active;
            }
            set {
                if (value == _Active) { 
                    return;
                }
                _Active = value;
                AnnounceChanged();
            }
        }
        RenderMode _RenderMode;
        public RenderMode RenderMode {
            get {
                return _RenderMode;
            }
            set {
                if (value == _RenderMode) { 
                    return;
                }
                _RenderMode = value;
                AnnounceChanged();
            }
        }
    }
}
