/*
 * Creates, updates, deletes and retrieves config at three scopes: a room identified by its Oid
 * string, one member inside a room, and one member's global config. Widget customizations are kept
 * per customization id and member id, with a single upsert in place of separate create and update
 * calls, and can be listed by widget type. Room and member configs are addressed by the same
 * roomOid and memberId pairs across their four operations.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Rooms2Config;

public interface IRooms2ConfigService
{
    /// <summary>
    /// configObject and useDefaultConfig are optional, so a caller may pass only the room Oid.
    /// </summary>
    Config Create(string roomOid, Config configObject = null, bool useDefaultConfig = false);
    Config Update(Config configObject, string roomOid);
    void Delete(string roomOid);
    Config Retrieve(string roomOid);

    Config CreateUserConfig(string roomOid, int memberId, Config configObject = null);
    Config UpdateUserConfig(Config configObject, string roomOid, int memberId);
    void DeleteUserConfig(string roomOid, int memberId);
    Config RetrieveUserConfig(string roomOid, int memberId);

    Config CreateGlobalUserConfig(int memberId, Config configObject = null);
    Config UpdateGlobalUserConfig(Config configObject, int memberId);
    void DeleteGlobalUserConfig(int memberId);
    Config RetrieveGlobalUserConfig(int memberId);

    WidgetCustomization UpsertWidgetCustomization(string customizationId, WidgetCustomization customization, int memberId);
    void DeleteWidgetCustomization(string customizationId, int memberId);
    WidgetCustomization RetrieveWidgetCustomization(string customizationId, int memberId);
    WidgetCustomization RetrieveWidgetCustomizationForMember(string customizationId, int memberId);
    /// <summary>
    /// Lists the member's customizations of one widget type as WidgetCustomizationWithId items
    /// rather than bare WidgetCustomization values.
    /// </summary>
    IEnumerable<WidgetCustomizationWithId> RetrieveWidgetCustomizations(string widgetType, int memberId);
}
