/*
 * Declare the stored entity shapes for menu actions. Every action item has a VisibleIf predicate,
 * and ActionItem adds a title, an ActiveIf predicate and a list of precedent actions. The subtypes
 * state what an action works with: an MVC popup by controller and action, a floating gadget or
 * entity placed at an AnchorPoint with links, an edit of one asset by Oid or by query, or adding a
 * child work item of a new type from an epic detail.
 */
using ElviRa.EntityStorage;
using System;
using System.Collections.Generic;
using System.Collections;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface IVisibleEntity : IEntity {
        Predicate VisibleIf {get;}
}

[Entity]
public interface ActionItem : IVisibleEntity {
        string Title {get;set;}

        Predicate ActiveIf {get;set;}

        Vector<ActionItem> Precedents {get;}

}

/// <summary>
/// Members carry explicit numbers, so reordering them in the source keeps each anchor's value.
/// </summary>
public enum AnchorPoint
{
    Left = 0,
    Right = 1,
    BottomLeft = 2,
    BottomRight = 3,
    Center = 4,
    CenterScreen = 5
}

[Entity]
public interface MVCPagePopupActionItem : ActionItem, IVisibleEntity {
        string ActionName {get;}

        string ControllerName {get;}

        string PopupTitle {get;}

        IDictionary ActionParameters {get;}

        bool Locked {get;}

        string CssClass {get;}
}

/// <summary>
/// FloatGadgetActionItem names its gadget by a string, while FloatEntityActionItem holds the entity
/// itself. Both share Anchor, Size, Links and LinkParameters.
/// </summary>
[Entity]
public interface FloatGadgetActionItem : ActionItem, IVisibleEntity{

        string Gadget {get;set;}

        AnchorPoint Anchor {get;set;}

        int Size {get;set;}

        Vector<FloatingGadgetLink> Links {get;}

        IDictionary LinkParameters {get;}

}

[Entity]
public interface FloatEntityActionItem : ActionItem, IVisibleEntity{

        IEntity Entity {get;set;}

        AnchorPoint Anchor {get;set;}

        int Size {get;set;}

        Vector<FloatingGadgetLink> Links {get;}

        IDictionary LinkParameters {get;}
}

[Entity]
public interface EditActionItem : ActionItem, IVisibleEntity{

        string Oid {get;set;}
}

[Entity]
public interface EditActionQueryForAssetItem : ActionItem, IVisibleEntity{

        Query OidQuery {get;set;}

}
[Entity]
public interface FloatEntityPage : IEntity {

        string Title {get;}

        Vector<IEntity> Contents {get;}

        Vector<FloatingGadgetLink> Links {get;}

        Vector<string> Uses {get;}

}

[Entity]
public interface FloatingGadgetLink : IEntity {

        string Title {get;set;}

        string Handler {get;set;}

        int KeyCode {get;set;}

        string ClassName {get;set;}

}
[Entity]
public interface AddChildWorkitemFromEpicDetailAction : ActionItem, IVisibleEntity
{
        string GadgetPath {get;}

        string NewType {get;}
}
