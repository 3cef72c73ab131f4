/*
 * Holds the user's navigation context: the member, primary, visible and default scopes, the
 * selected asset and asset list, schedule, team, room, bubble selection and filter values, mostly
 * as Oids or OidCollections. Some members can be set and others are read-only. Context comes in
 * through Configure with a parameter dictionary or through AddContext, and IJsonSerializable lets
 * the whole object be serialized to JSON.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Web.Routing;
using ElviRa.Utility;

namespace ElviRa.Web.Config;

public interface IContextManager : IJsonSerializable
{
    Oid MemberContext { get; }

    Oid PrimaryScopeContext { get; set; }

    Oid DefaultScope { get; }

    /// <summary>
    /// Read-only. <see cref="PrimaryScopeContext"/>
    /// </summary>
    string RootScopeToken { get; }

    /// <summary>
    /// Scope context and visible scopes are read-only collections, unlike the settable
    /// AssetListContext and Bubble.
    /// </summary>
    OidCollection ScopeContext { get; }

    OidCollection VisibleScopes { get; }

    bool ScopeRollup { get; set; }

    bool ShowClosedProjects { get; set; }

    Oid AssetContext { get; set; }

    OidCollection AssetListContext { get; set; }

    Oid ScopeLabelContext { get; set; }

    Oid ScheduleContext { get; }

    Oid UserSelectedSchedule { get; set; }

    Oid UserSelectedStrategicTheme { get; }

    /// <summary>
    /// Bubble's selected assets as a collection of valid selected Oids.
    /// </summary>
    OidCollection Bubble { get; set; }

    HybridDictionary FilterAttributeValues { get; set; }

    Oid CustomListContextOid { get; }

    bool IsAllProjectsValid { get; }

    void Configure(IDictionary parms);

    Oid PrimaryScopeSchedule { get; }

    OidCollection ActiveTimeboxes { get;  }

    /// <summary>
    /// Read-write. <see cref="PrimaryScopeContext"/>
    /// </summary>
    string PrimaryScopeContextToken { get; set; }

    Asset PrimaryScopeAsset { get; }

    Oid RoomContext { get; }

    /// <summary>
    /// AddContext has two overloads: one takes a V1Url and the other takes a RouteValueDictionary
    /// from MVC routing.
    /// </summary>
    void AddContext(V1Url url);
    void AddContext(RouteValueDictionary routeValues);

    Oid Team { get; }

    bool TeamHasProcess { get; }

    Oid PlanningIteration { get; }
}
