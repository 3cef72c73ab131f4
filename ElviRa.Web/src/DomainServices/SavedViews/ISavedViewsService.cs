/*
 * Manages saved views per gadget path. It saves, lists, loads by payload id, favorites, removes
 * and undeletes views by oid token. It also shares views through URLs and shared requests,
 * migrates epic tree views, and saves or updates Rooms2 views.
 */
namespace ElviRa.Web.DomainServices.SavedViews {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Models.SavedViews;
    using Newtonsoft.Json.Linq;

    public interface ISavedViewsService {
        void Apply(SharedViewRequest sharedViewRequest);

        string CreateShareableUrl(string pageId, string oidToken, Guid payloadId);

        SavedViewsViewModel GetSavedViewsViewModel();

        List<SavedViewInfo> List(string gadgetPath);

        void Load(string gadgetPath, Guid payloadId);

        void Remove(string oidToken);

        void UnDelete(string oidToken);

        void Save(string gadgetPath, string name, string page, bool includeScope = false);

        void Favorite(string oidToken, bool isFavorite);

        MigrateSavedViewsResult MigrateEpicTreeSavedViews();

        bool ShowMigrateEpicTreeSavedViews(string gadgetPath);

        bool IsClassicTreeAfterMigrate(string gadgetPath);

        IList<SavedView> GetSavedViewAssets(string gadgetPath);

        /// <summary>
        /// Payloads are identified by Guid, while saved view assets use string oid tokens.
        /// </summary>
        JObject GetSavedViewPayload(Guid id);

        Rooms2CreateViewResponse SaveRooms2View(Rooms2SavedViewRequest view);

        void UpdateRooms2View(string id, Rooms2UpdateViewRequest view);
    }
}
