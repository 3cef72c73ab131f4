/*
 * A menu item and a plain entity that each name a controller and an action. The menu item also has
 * a display mode and is read-only, while the entity's members can be set.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface IceNineMenuItem : MenuItem, IVisibleEntity {

        string Controller {get;}

        string Action {get;}

        DisplayMode DisplayMode {get;}

}

[Entity]
public interface IceNineEntity : IEntity
{
    string Controller { get; set; }
    string Action { get; set; }
}
