/*
 * Two menu items: one names a controller and an action, and the member details link names only an
 * action.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;
[Entity]
public interface ModalIceNineWithMemberContextMenuItem : MenuItem, IVisibleEntity
{
    string Controller { get; }
    string Action { get; }
}

[Entity]
public interface MemberDetailsLink : MenuItem, IVisibleEntity {
        string Action {get;}
}
