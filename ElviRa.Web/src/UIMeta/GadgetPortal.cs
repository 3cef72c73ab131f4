/*
 * Portals group gadgets and layouts and keep a selection of strings. Gadgets and portals are
 * linked both ways through paired Reciprocal names, and so are layouts and portals.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface GadgetPortal : IEntity {

        [Reciprocal("Portals")]
        Vector<Gadget> Gadgets {get;}

        Vector<string> Selection {get;}

        [Reciprocal("Portals")]
        Vector<GadgetPortalLayout> Layouts {get;}

        string Title {get;}

}

/// <summary>
/// Portals here pairs with GadgetPortal.Layouts, matching the Reciprocal name given on each side.
/// </summary>
[Entity]
public interface GadgetPortalLayout : IEntity {

        string CustomizeGadgetPath {get;set;}

        [Reciprocal("Layouts")]
        Vector<GadgetPortal> Portals {get;}

}

[Entity]
public interface GadgetPortalCustomization : IEntity {

        Vector<string> Selection {get;}

}
