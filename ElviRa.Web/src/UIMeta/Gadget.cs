/*
 * A stored gadget with a title, a path, an Active predicate and a render mode. Portals pairs with
 * GadgetPortal.Gadgets, so gadgets and portals refer to each other.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;

[Entity]
[ShortHand(new[] {"Path"})]
public interface Gadget : IEntity {

        string Title {get;set;}

        string Path {get;set;}

        [Reciprocal("Gadgets")]
        Vector<GadgetPortal> Portals {get;}

        Predicate Active {get;set;}

        RenderMode RenderMode {get;}

}
